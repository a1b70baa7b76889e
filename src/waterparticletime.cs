using UnityEngine;

public class waterparticletime : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Destroy(gameObject,1.0f);
	}
}
