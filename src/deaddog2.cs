using UnityEngine;



/// <summary>
/// Freezes the dog's animation on its pose three seconds after start.
/// </summary>
public class deaddog2 : MonoBehaviour {
	public GameObject deaddog;
	public float curtime;
	// Use this for initialization
	void Start () 
	{
		curtime = Time.time;
			
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (curtime + 3 < Time.time)
		{
			animation.enabled = false;
		}
	}
}
