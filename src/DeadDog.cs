using UnityEngine;

public class DeadDog : MonoBehaviour {
	
	public GameObject deaddog;
	public float curtime;
	
	void Start () {
		curtime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// One second after Start the animation is turned off, which freezes the last pose.
		if(curtime + 1.0f < Time.time) {
			animation.enabled = false;
		}
	}
}
