/*
 * At start, copies the saved highest level and three purchase flags from PlayerPrefs into
 * GlobalInfo.MainGameInfo, then loads scene 1.
 */
using UnityEngine;

public class splashstartbehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Keys never saved read as 0.
		GlobalInfo.MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt("MaxLevel",0);
		GlobalInfo.MainGameInfo.level_five_purchased = PlayerPrefs.GetInt("Lvfivepurchased",0);
		GlobalInfo.MainGameInfo.level_six_purchased = PlayerPrefs.GetInt("Lvsixpurchased",0);
		GlobalInfo.MainGameInfo.level_seven_purchased = PlayerPrefs.GetInt("Lvsevenpurchased",0);
		Application.LoadLevel (1);
	}

	// Update is called once per frame
	void Update () {
	}
}
