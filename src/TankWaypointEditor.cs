using UnityEngine;
using System.Collections.Generic;

public class TankWaypointEditor : MonoBehaviour {

	List<Vector3> wayPoints = new List<Vector3>();
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnDrawGizmos()
	{
		foreach (Transform t in transform)
		{
			wayPoints.Add(t.position);
			Gizmos.color = Color.blue;
    		Gizmos.DrawSphere(t.position, 0.5f);
		}
		
	}
	
}
