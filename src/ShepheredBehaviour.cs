/*
 * Drives a creature that patrols a loop of idle waypoints at a fixed height and reacts to being
 * shot. At each waypoint it reaches, it plays a randomly chosen idle clip. Update moves it only
 * while the state is Idle and IdleAction's flag is clear, and IdleAction holds that flag for the
 * clip's length. DeadAction leaves Idle: a shotcount of zero plays a death clip and then shuts the
 * creature down, while any other count plays a hit clip and returns it to Idle.
 */
using UnityEngine;
using System.Collections;

public class ShepheredBehaviour : MonoBehaviour 
{
	private enum State
	{
		Idle,
		Aggressive,
		Runaway,
		Dead
	}
	
	
	/// <summary>
	/// While set, Update returns early, so the creature stands still for the whole idle clip.
	/// </summary>
	private bool idleActionFlag;
	
	private bool bodyShotFlag;
	private bool idleEnemyFindActionFlag;
	private bool aggressiveReadyToAttack;
	private bool aggressiveAttackFlag;
	
	public Transform[] idle_waypoints;
	public Transform[] runaway_waypoints;
	public Transform attack_waypoints;
	public Transform playertransform;
	public Transform sensor;
	
	private int   currentIndex;
	private Vector3 currentWaypoint;
	
	private State currentState;
	
	public float speed = 30f;
	public float rotVal = 0.2f;
	
	public float radius = 50f;
	public float showangle = 30f;
	
	private float acc = 0.1f;
	
	
	private bool isPlayerInMyRange;
	private bool finalAttack;
	
	/// <summary>
	/// Set by DeadAction and cleared by BodyShot; while set, the audio stays off outside Idle and
	/// the follow-up clips in IdleAction and ReadyToAttack are skipped.
	/// </summary>
	private bool actionEnded;
	
	private string[] idleActionNames = { "start & End Eating", "Idled" , "Rest"};

	private bool dead;
	// Use this for initialization
	void Start () 
	{
		// Needs at least one idle waypoint, since currentIndex starts at 0.
		currentWaypoint = idle_waypoints[currentIndex].position;
		currentState = State.Idle;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Resets the height to a constant each frame, undoing any vertical drift from the previous
		// frame's tilted forward movement.
		transform.position = new Vector3(transform.position.x,52.8145f, transform.position.z);
		isPlayerInMyRange = InMyRange();
		if(currentState == State.Idle)
		{
			if(idleActionFlag)
				return;
			
			transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
			// A factor of 0.7 times deltaTime turns only about 1.2% of the remaining angle per
			// frame at 60 fps, so the creature walks in arcs.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(currentWaypoint - transform.position), Time.deltaTime * 0.7f);
			
			// With three waypoints, the index runs 0, 1, 2 and wraps back to 0.
			if(Vector3.Distance(transform.position, idle_waypoints[currentIndex].position) < 3.0f)
			{
				currentIndex++;
				if(currentIndex == idle_waypoints.Length)
				{
					currentIndex = 0;
				}
				currentWaypoint = idle_waypoints[currentIndex].position;
				// Started by name so that the StopCoroutine("IdleAction") call outside Idle can
				// stop it.
				StartCoroutine("IdleAction");
			}
		}
		else
		{
			isPlayerInMyRange = false;
			GetComponent<AudioSource>().enabled = !actionEnded;
			StopCoroutine("IdleAction");
		}
	}
	
	IEnumerator IdleAction()
	{
		idleActionFlag = true;
		// The integer upper bound is exclusive, giving one index per idle clip name.
		string name = idleActionNames[Random.Range(0, idleActionNames.Length)];
		
		animation.CrossFade(name);
		yield return new WaitForSeconds(animation.GetClip(name).length);
		idleActionFlag = false;
		if(currentState != State.Aggressive && !actionEnded)
		{
			animation.CrossFade("Walk");
		}
	}
	
	
	//Aggressive Action
	
	
	IEnumerator ReadyToAttack()
	{
		animation.CrossFade("Traping");
		yield return new WaitForSeconds(animation.GetClip("Traping").length);
		
		if(!aggressiveAttackFlag && !actionEnded)
		{
			animation.CrossFade("Fight Idle");
		}
	}
	
	public void Bulletnotify()
	{
	}
	
	/// <summary>
	/// Returns true only when the player is within radius, the first collider on the ray from the
	/// sensor is tagged Player, and the angle from forward is under showangle; with 50 and 30, that
	/// is a 60-degree cone 50 units deep.
	/// </summary>
	bool InMyRange()
	{
		Vector3 sensorToPlayer = playertransform.position - sensor.position;
		
		if(sensorToPlayer.magnitude < radius)
		{
			RaycastHit hit;
			if (Physics.Raycast(sensor.position, sensorToPlayer, out hit))
			{
				if(hit.collider.tag != "Player")
					return false;
				
				sensorToPlayer.Normalize();
				float angle = Vector3.Angle(sensorToPlayer, transform.forward);
				
				if(angle < showangle)
				{
					return true;
				}
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// A shotcount of 0 leads to HeadShot and death; any other value leads to BodyShot, which
	/// recovers.
	/// </summary>
	public void DeadAction(int shotcount)
	{
		actionEnded = true;
		currentState = State.Dead;
		
		GetComponent<AudioSource>().enabled = false;
		
		if(0 == shotcount)
		{
			StartCoroutine(HeadShot());
		}
		else
		{
			StartCoroutine("BodyShot");
		}
	}
	
	public IEnumerator HeadShot()
	{
		animation.CrossFade("Death");
		yield return new WaitForSeconds(animation.GetClip("Death").length);
		Collider[] cols = GetComponentsInChildren<Collider>();
		foreach(Collider c in cols)
			c.enabled = false;
		
		// Disabling the component stops Update, so the creature no longer moves.
		enabled = false;
	}
	
	public IEnumerator BodyShot()
	{
		// Clears the flag DeadAction set, so the recovered creature behaves normally again.
		actionEnded = false;
		animation.CrossFade("Hit Front");
		yield return new WaitForSeconds(animation.GetClip("Hit Front").length);
		animation.CrossFade("Walk");
		
		// Returning to Idle with the flag clear lets Update resume the patrol toward
		// currentWaypoint.
		currentState = State.Idle;
		idleActionFlag = false;
	}
}
