using UnityEngine;

public class splashbehviour6 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		Application.LoadLevel (12);
	}

	// Update is called once per frame
	void Update () {

	}
}
