/*
 * Moves the object along a looping waypoint list, takes damage through OnDamage, and draws a
 * health bar above it. Within 15 units of its target it moves on to the next waypoint and wraps
 * back to the first. When health falls below zero it sets the global helicopter-destroyed flag and
 * starts a death coroutine once. That coroutine spawns an explosion and destroys the object, and
 * the GameManager object is sent a mission-failure message.
 */
using UnityEngine;
using System.Collections;

public class FighterBehaviour : MonoBehaviour {
	public float health = 100;	
	
	private Vector3 currentTarget;	
	private int currentIndex;
	
	private bool deathFlag;

	public Texture2D healthBarTexture;
	public GameObject explosion;
	public GameObject deathExplosion;
	public Transform[] waypoints;
	public float speed;
	public Camera maincamera;

	public GameObject smoke;
	public GameObject player;

	// Use this for initialization
	void Start () {
		currentTarget = waypoints[0].position;		
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
		transform.rotation =  Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(currentTarget-transform.position), Time.deltaTime);

		if( Vector3.Distance(transform.position, currentTarget) < 15.0f) 
		{
			currentIndex ++;
			if(currentIndex  > (waypoints.Length - 1)) {
				currentIndex = 0;
			}	
			currentTarget = waypoints[currentIndex].position;
		}
	}
	public void OnDamage(float val) {
		if(!player.activeSelf) {
			// While the player object is inactive, no damage is applied once health is below 50.
			if(health < 50) return;
		}
		health -= val;
		
		if (health < 0) {
			if(!deathFlag) {
				deathFlag = true;
				StartCoroutine(DeathAction());
				GlobalInfo.MainGameInfo.heliDestroyed = true;
			}
			GameObject.Find("GameManager").SendMessage("processGame", GlobalInfo.MissionEndState.fail_hostagekillbyenemy, SendMessageOptions.DontRequireReceiver);
			audio.enabled = false;
			return;
		} else {
			Instantiate (explosion, transform.position, Quaternion.identity);
			if (health < 70) {
				if(!smoke.activeSelf) {
					smoke.SetActive(true);
				}	
				// Smoke grows as health falls: health 60 gives (100-60)/4 = 10.
				smoke.particleSystem.startSize = (100-health)/4.0f;
			}
		}
	}
	IEnumerator DeathAction() {		
		yield return new WaitForEndOfFrame();
		Instantiate(deathExplosion, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	void OnGUI() {
		if(!maincamera.enabled) return;
		
		float dotValue = Vector3.Dot(Camera.main.transform.forward, (transform.position - Camera.main.transform.position).normalized);
		if(dotValue < 0.7f  || GlobalInfo.MainGameInfo.pauseFlag) return;
		
		Vector3 screenPos01 = Camera.main.WorldToScreenPoint(transform.position);	
		float health_pos = Mathf.Clamp(health, 0.0f, 100.0f);
		// The bar is 50 pixels wide at full health and scales with the clamped health. Screen y is
		// flipped because GUI coordinates start at the top.
		GUI.DrawTexture (new Rect(screenPos01.x - 25, Screen.height - (screenPos01.y - 15), 50.0f * (health_pos/100.0f), 4.0f), healthBarTexture);
	}
}
