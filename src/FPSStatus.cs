/*
 * Runs a countdown seeded from the mission time, and ApplyDamage copies it into hitPoints. Each
 * hit shows a blood overlay for 0.2 seconds, plays a throttled pain clip and nudges the main
 * camera.
 */
using UnityEngine;

public class FPSStatus : MonoBehaviour {
	float hitPoints=100.0f;
	float hitedtime=1.0f;
	bool hited=false;
	public GUITexture blood;
	float gotHitTimer = 1.0f;
	public AudioClip painLittle;
	public AudioClip painBig;
	public AudioClip playerDie;
	float lefttime;
	// Use this for initialization
	void Start () {
		// Centres the overlay and stretches it over the whole screen.
		blood.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
		lefttime=GlobalInfo.MainGameInfo.missiontime;
		hitPoints=lefttime;

	}
	
	// Update is called once per frame
	void Update () {
		if(hited && Time.time-hitedtime>0.2f)
		{
			blood.enabled=false;
			hited=false;
		}
		lefttime-=Time.deltaTime;
	}
	public void ApplyDamage(float damage)
	{
		// Once hitPoints reaches 1 or below, hits are ignored.
		if(hitPoints<=1.0f)return;
		blood.enabled=true;
		hited=true;
		hitPoints=lefttime;
		hitedtime=Time.time;
		if (Camera.main && Time.time>gotHitTimer && painBig && painLittle) {
			// The heavier clip plays below 10; gotHitTimer allows one clip per 0.5 to 0.75
			// seconds.
			if (hitPoints<10.0f) {
				AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);
				gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
			}
			else {
				AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);
				gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
			}
		}
		
		int ra=Random.Range(100,-100);
		// Pushes small nonzero offsets out to magnitude 50; for example, 20 becomes 50 and -30
		// becomes -50.
		if(ra<50 && ra>0)ra=50;
		if(ra<0 && ra>-50)ra=-50;
		int ra1=Random.Range(100,-100);
		if(ra1<50 && ra1>0)ra1=50;
		if(ra1<0 && ra1>-50)ra1=-50;

		if (Camera.main) {
			Quaternion dir=Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles-new Vector3(ra,ra1,0));
			// A 0.016 factor turns the camera only slightly toward the offset rotation.
			Camera.main.transform.localRotation=Quaternion.Slerp(Camera.main.transform.localRotation,dir,0.016f);
		}
	}
}
