using UnityEngine;

public class splashbehviour7 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		Application.LoadLevel (14);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
