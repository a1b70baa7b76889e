using UnityEngine;

public class EreaseText : MonoBehaviour {
	float curtime=0;
	bool flag=true;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(flag && guiText.text!=string.Empty)
		{
			curtime=Time.time;
			flag=false;
		}
		if(curtime+1<Time.time)
		{
			guiText.text=string.Empty;
			flag=true;
		}
	}
}
