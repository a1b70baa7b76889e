/*
 * Turns the object to face the helicopter on the horizontal plane, switches its animation when the
 * helicopter enters or leaves range, and fires a bullet every shot delay while in range and the
 * global helicopter-destroyed flag is clear. Update drives everything: the first-time flags start
 * each animation coroutine only once per range change, and shotFlag keeps a single ShotAction
 * running at a time.
 */
using UnityEngine;
using System.Collections;

public class AntiHelictoperLauncherBehaviour : MonoBehaviour {
	private bool shotFlag;
	private bool inRange;
	private bool shotFirstTime;
	private bool idleFirstTime;
		
	public GameObject bullet;

	public AudioSource shotAudio;
	public Transform shotPos;
	public Transform helicopter;
	public float rotInterpolation;

	public float shotRange = 100;
	public float shotDelay = 0.5f;


	void Start() {
				
	}
	void Update () {
		if(helicopter != null) {
			// Uses the object's own height so turning and range ignore altitude; a helicopter at
			// (10,50,0) and an object at (0,0,0) give a distance of 10.
			Vector3 heliPos = new Vector3(helicopter.position.x, transform.position.y, helicopter.position.z);
			transform.rotation = Quaternion.Slerp(
				transform.rotation, 
				Quaternion.LookRotation(heliPos-transform.position), 
				rotInterpolation * Time.deltaTime);
			
			float distance = Vector3.Distance(heliPos, transform.position);
			if (distance < shotRange) {
				if(GlobalInfo.MainGameInfo.heliDestroyed) {
					animation.CrossFade("AntiIdle");
				}				
				if(!shotFirstTime) {
					StartCoroutine(ShotAnimChange());
					shotFirstTime = true;
				}
				inRange = true;
				idleFirstTime = false;
			} else {
				if(!idleFirstTime) {				
					StartCoroutine(IdleAnimChange());
					idleFirstTime = true;
				}
				shotFirstTime = false;
				inRange = false;
			}
			if (inRange) {
				if(!shotFlag && !GlobalInfo.MainGameInfo.heliDestroyed) {
					StartCoroutine(ShotAction());
					shotFlag = true;
				}
			}
		}
	}
	IEnumerator ShotAnimChange() {
		animation.CrossFade("AntiShoot");
		yield return new WaitForEndOfFrame();
	}
	IEnumerator IdleAnimChange() {
		animation.CrossFade("AntiIdle");
		yield return new WaitForEndOfFrame();
	}
	IEnumerator ShotAction() {
		GameObject antiHeliBullet = (GameObject)Instantiate(bullet, shotPos.position, Quaternion.identity);
		antiHeliBullet.transform.LookAt(helicopter.position);
		yield return new WaitForSeconds(shotDelay);
		shotFlag = false;
	}
}
