using UnityEngine;

public class splashbehavior3 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Application.LoadLevel (6);
	}

	// Update is called once per frame
	void Update () {

	}
}
