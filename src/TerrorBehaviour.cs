/*
 * Controls an enemy driven by commands from a game manager. doCommand picks a waypoint array by
 * path number and type, then movealongPathandTakeAction walks it and, at the end, checks, attacks
 * or reports an escape. AttackPlayer runs once per fixed step, turning toward target and
 * alternating five-second shooting and checking phases while in range. It reports FinishCommand
 * when it times out. Coroutines are started by name so that StopAttack and StopMoving can stop
 * them, and DeadAction stops them all before playing the death clip once.
 */
using UnityEngine;
using System.Collections;

public class TerrorBehaviour : MonoBehaviour
{
	/// <summary>
	/// Holds an int value of GlobalInfo.TerroristCommandPathType; the end-of-path switch reads it.
	/// </summary>
	private int currentPathType;
	private int currentPathNo;
	private int currentcommandno;
	/// <summary>
	/// Assigned by SetWaypoints; it stays null or keeps the old array for a pathNo outside 0..2 or
	/// another path type.
	/// </summary>
	private Transform[] waypoints;
	private int waypointId;
	private bool moveFlag;

	public string IdleactName;	
	public string curAnimationName;
	
	public Transform[] hideawaywaypoints1;
	public Transform[] runawaywaypoints1;
	public Transform[] attackawaywaypoints1;

	public Transform[] runawaywaypoints2;
	public Transform[] hideawaywaypoints2;
	public Transform[] attackawaywaypoints2;

	public Transform[] runawaywaypoints3;
	public Transform[] hideawaywaypoints3;
	public Transform[] attackawaywaypoints3;

	private bool dead;
	private bool shotFlag;
	private bool inRange;

	/// <summary>
	/// shotFirstTime and crouchFirstTime make the shoot and check phases each start their clip
	/// once; each phase clears the other's flag when it hands over.
	/// </summary>
	private bool shotFirstTime;
	private bool idleFirstTime;
	private bool crouchFirstTime;
	
	public float lookaroundtime =5.0f;
	
	public float rotationSpeed = 5;
	public float checktime = 6.0f;

	public float shotRange = 100.0f;
	public float shotDelay = 0.5f;

	public float shottime = 4.0f;
	public float crouchtime = 4.0f;

	public GameObject bullet;
	public GameObject hitparticle;
	public AudioSource shotAudio;
	
	public GameObject gameManager;
	public Transform shotPos;
	public Transform target;
	public float rotInterpolation;
	
	public bool autoattackplayerflag;

	/// <summary>
	/// Starts true, so an ATTACK command starts a new run only when no attack is active.
	/// </summary>
	private bool stopAttack = true;
	
	private CharacterController charactcontroller;
	
	private bool DoShootAction;
	
	private float curtime;
	private bool setcurtime;

	/// <summary>
	/// AttackPlayer overwrites this with its start time; the 10-second limit there is written out
	/// in the code.
	/// </summary>
	public float attackTime = 10f;

	private bool  stopMove;
	public GameObject muzzleflash;
	
	void Start()
	{
		charactcontroller = GetComponent<CharacterController>();
		if (autoattackplayerflag)	
		{
			moveFlag = false;
			stopAttack = false;
			StartCoroutine("AttackPlayer");
		}
	}
	
	public void setAttack()
	{
		stopAttack=false;
	}
	
	public int getCurcommandNO()
	{
		return currentcommandno;
	}
	
	public int getCurpathNO()
	{
		return currentPathNo;
	}
	
	IEnumerator checking(float time)
	{
		animation.Stop();
		animation.CrossFade("Idle");
		yield return new WaitForSeconds(time);
		animation.Stop();
	}
	
	public void StopAttack()
	{
		stopAttack=true;
		StopCoroutine("AttackPlayer");
	}
	
	public void StopMoving()
	{
		StopCoroutine("movealongPathandTakeAction");
	}
	
	IEnumerator muzzleFlashOn()
	{
	    muzzleflash.SetActive(true);
	        yield return new WaitForSeconds(0.02f ); 
	    muzzleflash.SetActive(false);
	}
	
	IEnumerator AttackPlayer()
	{
		DoShootAction = false;
		// Without autoattack, the loop ends 10 s after this time; with it, the limit is
		// missiontime + 10 s, so a missiontime of 120 gives 130 s.
		attackTime = Time.time;
		
		while(target!=null)
		{
			if (!autoattackplayerflag)
			{
				if (Time.time - attackTime > 10f)
				{
					stopAttack = true;
					gameManager.SendMessage("FinishCommand",this.gameObject, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
			else
			{
				if (Time.time - attackTime > GlobalInfo.MainGameInfo.missiontime + 10f)
				{
					stopAttack = true;
					gameManager.SendMessage("FinishCommand",this.gameObject, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
			if (stopAttack)
			{
				break;
			}
			Vector3 targetPos = target.position;
                	// The turn starts from shotPos's rotation; with rotInterpolation 5 and a 0.02
                	// s fixed step, each step covers a tenth of the remaining angle.
                	transform.rotation = Quaternion.Slerp(shotPos.rotation, Quaternion.LookRotation(targetPos - this.shotPos.position), rotInterpolation * Time.fixedDeltaTime);
                	
			float distance= Vector3.Distance(targetPos,this.transform.position);
			
			// A missiontime of zero ends the loop with no FinishCommand message.
			if (GlobalInfo.MainGameInfo.missiontime == 0)
			{
    				break;
			} 
			
			if (distance < shotRange)
			{
				// DoShootAction starts false, so the first in-range phase is checking.
				if (DoShootAction == true)
				{
					if (false == dead)
					{
						if (shotFirstTime == false)
						{
							animation.CrossFade("Shot_Rifle");
							shotAudio.enabled = true;
							curtime = Time.time;
							shotFirstTime = true;
						}

						// Each shot waits 0.1 s, fires a bullet offset by up to 0.3 units, flashes
						// for about 0.02 s, then waits shotDelay, which makes about 0.62 s per
						// shot at the default.
						yield return new WaitForSeconds(0.1f);
						Instantiate(bullet, shotPos.position + Random.insideUnitSphere * 0.3f, shotPos.rotation);
						
						yield return StartCoroutine("muzzleFlashOn");
						StopCoroutine("muzzleFlashOn");
						
						yield return new WaitForSeconds(shotDelay);
						
						// If the target is tagged People, the loop reports the hostage-killed
						// failure after 2 s and ends.
						if(target.tag == "People") 
						{
							yield return new WaitForSeconds(2f);
							gameManager.SendMessage("processGame", GlobalInfo.MissionEndState.fail_hostagekillbyenemy, SendMessageOptions.DontRequireReceiver);
							break;
						}

						if (shotFirstTime == true)
						{
							// After more than 5 s of shooting, the loop switches to the check
							// phase.
							if (Time.time - curtime > 5)
							{
								crouchFirstTime = false;
								DoShootAction = false;
							}
						}
					}
				}
				else
				{
					if (false == dead)
					{
						if (crouchFirstTime == false)
						{
							shotAudio.enabled = false;
							animation.Stop();
							animation.CrossFade("Check");
							curtime = Time.time;
							setcurtime = true;
							crouchFirstTime = true;
						}

						if (crouchFirstTime == true)
						{							
							// After more than 5 s of checking, the loop switches back to shooting.
							if (Time.time - curtime >5)
							{
								shotFirstTime = false;
								DoShootAction = true;
							}
						}
					}
				}
			
			}
			else
			{
				// After leaving range during shooting, the idle clip plays once again.
				if (shotFirstTime == true)
				{
					idleFirstTime = false;
				}
				
				if (idleFirstTime == false)
				{
					animation.CrossFade("Idle");
					idleFirstTime = true;
					shotAudio.enabled = false;
				}
				
			}
			
				
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void notifyMissionEnd()
	{
		StopAllCoroutines();
		StopMoving();
		StopAttack();
		
		// Destroys the object after 2 s, letting any clip in progress keep playing until then.
		Destroy(this.gameObject, 2);
	}
	
	/// <summary>
	/// Follows waypoints until within 1.5 units of the last one, then acts once by path type: HIDE
	/// checks and reports, ATTACK attacks, RUN reports an escape. The loop then ends.
	/// </summary>
	IEnumerator movealongPathandTakeAction()
	{
		while(true)
		{
			
			// The array must be non-empty, because index 0 is read before any length check.
			if(Vector3.Distance(waypoints[waypointId].position, transform.position) < 1.5f)
			{
				waypointId += 1;
				if(waypointId >= waypoints.Length)
				{
					switch(currentPathType)
					{
					case (int)GlobalInfo.TerroristCommandPathType.HIDE:
						if (dead == false)
						{
							// "Checking" names the Checking coroutine, which reports FinishCommand
							// after checktime.
							yield return StartCoroutine("Checking");
							StopCoroutine("Checking");
						}
						
						break;
					case (int)GlobalInfo.TerroristCommandPathType.ATTACK:
						if (dead == false && stopAttack == false)
						{
							// Yielding on the attack coroutine holds this path until the attack
							// loop ends.
							yield return StartCoroutine("AttackPlayer");
							StopCoroutine("AttackPlayer");
						}
						
						break;
					case (int)GlobalInfo.TerroristCommandPathType.RUN:
						if(dead == false)
						{
							animation.Stop();
							StopCoroutine("movealongPathandTakeAction");
							gameManager.SendMessage("processGame", GlobalInfo.MissionEndState.fail_enemyEscaped, SendMessageOptions.DontRequireReceiver);
						}
						
						break;
					default:	
						StopCoroutine("movealongPathandTakeAction");
						break;
					}
					// Leaves the while loop once the end-of-path action is done, which ends this
					// coroutine.
					break;
				}
			}
			
			Vector3 direction = waypoints[waypointId].position - transform.position;
			// Zeroing y keeps the facing level, and the next lines also clear any pitch and roll.
			direction.y = 0;
			
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
			transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);
			
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			float speedModifier = Vector3.Dot(forward, direction.normalized);
			
			// Make sure the clamped value in the range 0...1.
			speedModifier = Mathf.Clamp01 (speedModifier);
			
			// SimpleMove takes units per second and adds gravity, so 200 times deltaTime gives
			// about 3.3 units per second at 60 fps.
			direction = transform.forward * 1f * 200 * Time.deltaTime;
			
			// Once DeathAction disables the controller, the object is no longer moved.
			if(charactcontroller.enabled == true)
				charactcontroller.SimpleMove(direction);
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void doCommand(GlobalInfo.AICommand command)
	{
		if (dead == true)
		{
			return;
		}
		
		
		// Every command restarts at the first waypoint.
		waypointId = 0;
		currentcommandno = command.commandNo;
		currentPathNo = command.pathNo;
		currentPathType = command.pathType;

		if (command.pathType == (int)GlobalInfo.TerroristCommandPathType.LOOKING_AROUND)
		{
			waypointId = 0;
			StartCoroutine(LookingAround());
		}
		else if (command.pathType == (int)GlobalInfo.TerroristCommandPathType.CROUCH)
		{
			waypointId = 0;
			animation.enabled = false;
			// CROUCH disables the Animation component and this component, and it starts no path.
			enabled = false;
		}
		
		if (command.pathType == (int)GlobalInfo.TerroristCommandPathType.ATTACK)
		{
			// While an attack is active, further ATTACK commands are ignored.
			if(stopAttack)
			{
				waypointId = 0;
				SetWaypoints(command.pathNo, command.pathType);
				animation.CrossFade("Run");
				stopAttack = false;
				StartCoroutine("movealongPathandTakeAction");
			}
		}
		else if (command.pathType == (int)GlobalInfo.TerroristCommandPathType.HIDE || command.pathType == (int)GlobalInfo.TerroristCommandPathType.RUN)
		{
			waypointId = 0;
			SetWaypoints(command.pathNo, command.pathType);
			animation.CrossFade("Run");
			StartCoroutine("movealongPathandTakeAction");
		}
	}
	
	/// <summary>
	/// Path numbers 0, 1 and 2 select arrays 1, 2 and 3, so pathNo 1 with HIDE selects
	/// hideawaywaypoints2.
	/// </summary>
	public void SetWaypoints(int pathNo, int pathType)
	{
		switch(pathNo)
		{
		case 0:
			switch(pathType)
			{
			case (int)GlobalInfo.TerroristCommandPathType.RUN:
				waypoints = runawaywaypoints1;
				break;
			case (int)GlobalInfo.TerroristCommandPathType.HIDE:
				
				waypoints = hideawaywaypoints1;
				break;
			case (int)GlobalInfo.TerroristCommandPathType.ATTACK:
				waypoints = attackawaywaypoints1;
				break;
			default:
				break;
			}
			break;
		case 1:
			switch(pathType)
			{
			case (int)GlobalInfo.TerroristCommandPathType.RUN:
				waypoints = runawaywaypoints2;
				break;
			case (int)GlobalInfo.TerroristCommandPathType.HIDE:
				waypoints = hideawaywaypoints2;
				break;
			case (int)GlobalInfo.TerroristCommandPathType.ATTACK:
				waypoints = attackawaywaypoints2;
				break;
			default:
				break;
			}
			
			break;
		case 2:
			switch(pathType)
			{
			case (int)GlobalInfo.TerroristCommandPathType.RUN:
				waypoints = runawaywaypoints3;
				break;
			case (int)GlobalInfo.TerroristCommandPathType.HIDE:
				waypoints = hideawaywaypoints3;
				break;
			case (int)GlobalInfo.TerroristCommandPathType.ATTACK:
				waypoints = attackawaywaypoints3;
				break;
			default:
				break;
			}
			break;			
		default:
			break;
		}
	}
	
	public void DeadAction(bool shootState)
	{
		// Only the first call acts, and StopAllCoroutines ends any walk or attack before the death
		// clip starts.
		if(false == dead)
		{
			dead = true;
			StopAllCoroutines();
			StartCoroutine(DeathAction());
		}
	}
	
	IEnumerator DeathAction()
	{
		moveFlag = false;
		// Disabling the controller and every child collider stops movement and further hits right
		// away.
		GetComponent<CharacterController>().enabled = false;
		Collider[] cols = GetComponentsInChildren<Collider>();
		foreach (Collider col in cols)
		{
			col.enabled = false;
		}
		
        animation.CrossFade("Death");
		
		// Animation is disabled half a second before the death clip ends, freezing the pose at
		// that point.
		yield return new WaitForSeconds(animation.GetClip("Death").length - 0.5f);
		animation.enabled = false;
		enabled = false;
	}
	
	public int getcurPathtype()
	{
		return currentPathType;
	}
	
	IEnumerator Checking()
	{
		animation.CrossFade("Check");
		yield return new WaitForSeconds(checktime);
		// The manager is found here by the object name "GameManager" rather than through the
		// gameManager field.
		GameObject.Find("GameManager").SendMessage("FinishCommand",this.gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator LookingAround()
	{
		// A 0.2 s delay comes before the looking-around clip starts.
		yield return new WaitForSeconds(0.2f);
		animation.CrossFade("Looking_Around");
		yield return new WaitForSeconds(lookaroundtime);
		gameManager.SendMessage("FinishCommand",this.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
