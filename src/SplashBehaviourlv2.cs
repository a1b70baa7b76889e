using UnityEngine;

public class SplashBehaviourlv2 : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		
		// Opens the scene at build index 4 as soon as this starts.
		Application.LoadLevel(4);
		
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
