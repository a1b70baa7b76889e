using UnityEngine;

public class hidehandtouch : MonoBehaviour {
	private float currenttime;
	// Use this for initialization
	void Start () {
		currenttime = Time.time ;
	}
	
	// Update is called once per frame
	void Update () {
		// Removes this object 6 seconds of scaled game time after Start.
		if(Time.time - currenttime >6.0f){
			Destroy(this.gameObject);			
		}
	}
}
