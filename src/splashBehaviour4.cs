using UnityEngine;

public class splashBehaviour4 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads build index 8 at once, replacing this scene.
		Application.LoadLevel(8);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
