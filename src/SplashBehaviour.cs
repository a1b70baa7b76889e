using UnityEngine;

public class SplashBehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		Application.LoadLevel(3 + (int)GlobalInfo.MainGameInfo.currentLevel);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
