using UnityEngine;

public class peopleBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void LieDownAction(){
		// The Animation component must hold a clip named LieDown.
		animation.CrossFade("LieDown");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
