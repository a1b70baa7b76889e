/*
 * Moves the object along negative z at 5 units per second, spinning each wheel 200 degrees per
 * second, until within 3 units of target; moveflag then stays false permanently.
 */
using UnityEngine;

public class TruchBehaviour : MonoBehaviour {
	public Transform target;
	public GameObject [] wheels;
	/// <summary>
	/// Picks spin axis: 0 and 1 spin opposite ways about x, 2 about negative y.
	/// </summary>
	public int k =0;
	bool moveflag = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Vector3.Distance(transform.position,target.position) > 3 && moveflag)
		{
			transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z - 5 * Time.deltaTime);
			for(int i = 0 ; i < wheels.Length;i++)
				
			{
				switch(k)
			{
				case 0 :
				       wheels[i].transform.Rotate(Vector3.left,200 * Time.deltaTime);
				break;
				case 1:
				wheels[i].transform.Rotate(-Vector3.left,200 * Time.deltaTime);
				break;
				case 2:
				wheels[i].transform.Rotate(-Vector3.up,200 * Time.deltaTime);
				break;
				default :
				break;
			}
			}
		}//end if
		else 
		{
		 moveflag = false;
		}
	}
}
