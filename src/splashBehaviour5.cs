using UnityEngine;

public class splashBehaviour5 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Application.LoadLevel (3);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
