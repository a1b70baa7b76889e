using UnityEngine;
using System.Collections.Generic;

public class HelicopterWaypoints : MonoBehaviour {

	List<Vector3> wayPoints = new List<Vector3>();
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.RotateAroundLocal(Vector3.up, Time.deltaTime * 0.1f);
	}
	
	void OnDrawGizmos()
	{
		foreach (Transform t in transform)
		{
			wayPoints.Add(t.position);
			Gizmos.color = Color.red;
    		Gizmos.DrawSphere(t.position, 0.5f);
		}
		
	}
	
}
