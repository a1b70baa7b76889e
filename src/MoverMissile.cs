/*
 * Drives a missile each physics step: Start sets its speed and lifetimes by type, the OnAction
 * coroutine waits a type-specific delay before setting launched, and FixedUpdate steers, moves and
 * detonates it. A shared virtualTarget object follows the point under the screen centre, or the
 * F16_Fighter for Enemy missiles, and becomes the target once launched. Seeker missiles also wait
 * out a lock delay, lock the nearest tagged object in range, turn toward it and drop it when it
 * leaves a forward cone. Each type then checks its own hit condition, spawns effects and destroys
 * itself and virtualTarget.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Missile Ctronl
/// </summary>
public class MoverMissile : MonoBehaviour {
	
	//Missiles type
	public enum MissileInfo {Tomahock = 0 , Enemy = 1 , Patriot =2};
	
	//link and reference of tagertselect
	[HideInInspector]
	public GameObject target ;
	/// <summary>
	/// Tag searched by the Seeker lock scan and by the Patriot target lookups.
	/// </summary>
	public string targettag;
	
	//particle and 
	public GameObject 	explosion;
	public GameObject   patriotExplosion;
	public GameObject 	trail ;
	public GameObject 	skid;
	public Transform 	particle;	
	
	//Locking and row
	public bool 	Seeker;//是否是智能导弹
	/// <summary>
	/// Set when the scan picks a target; the scan runs only while this is false and no target
	/// exists, and losing the target clears it.
	/// </summary>
	private bool 	locked = false;
	/// <summary>
	/// Counts FixedUpdate steps; Seeker missiles only scan for targets once it exceeds
	/// DulationLock.
	/// </summary>
	private int 	timetolock = 0;
	
	//speed and damping
	public float 	damping=3;
	public float 	Speed=80;
	public float 	SpeedMax=80;
	public float 	SpeedMult=1;
	
	//effect parameters
	public Vector3 	Noise = new Vector3(20,20,20);
	/// <summary>
	/// Seeker lock range: only tagged objects closer than this to the missile are candidates.
	/// </summary>
	public int 		distanceLock = 5000;
	public int 		DulationLock = 4000;
	public float 	LifeTime = 5;
	/// <summary>
	/// Minimum dot product between the missile's forward and the direction to its target; below it
	/// the target is dropped, so 0.5 keeps a cone of about 60 degrees half-angle.
	/// </summary>
	public float 	targetlockdirection = 0.5f;
	public float 	radius = 50;
	
	private float 	timeCount ;
	private Camera 	maincamera ;
	private GameObject[] enemy ;
	/// <summary>
	/// Steering target placed at the screen-centre raycast hit, or at the F16_Fighter for Enemy
	/// missiles; destroyed with the missile or after LifeTime.
	/// </summary>
	private GameObject virtualTarget;
	/// <summary>
	/// Set by OnAction after its delay; until then FixedUpdate does not hand virtualTarget over as
	/// the target.
	/// </summary>
	private bool launched ;
	
	public MissileInfo currentMissile;
	public Texture2D range;
	
	// Use this for initialization
	void Start () {
	
		maincamera = Camera.main;
		timeCount =  Time.time ;
		//Time counter
		Destroy(gameObject,LifeTime);
		
		//自动瞄准的时候，建立一个虚拟的靶子
		virtualTarget = new GameObject("Target");
		Destroy(virtualTarget,LifeTime);
		 
		//destory the track particle
		Destroy(trail,15);
		
		
		switch(currentMissile)
		{
			//导弹的种类选择，丢弃的话不用写
		    case MissileInfo.Tomahock :
			Speed = 20000;
			break;
			
			case MissileInfo.Patriot:
			// Adds a 1.5 s self-destruct beside the LifeTime one; whichever is shorter ends the
			// Patriot.
			Destroy(this.gameObject,1.5f);
			Speed = 30000;
			break;
			
			case MissileInfo.Enemy :
			target = GameObject.Find("F16_Fighter");
			Speed = 4000;
			break;
			
			default :
			break;
		}
		
		//resume the action
		StartCoroutine(OnAction());
	}
	
	/// <summary>
	/// Until launched is set, the crosshair point does not become the target.
	/// </summary>
	IEnumerator OnAction()
	{
		
		if(currentMissile == MissileInfo.Tomahock)
		{
			//the shooting faze
			yield return new WaitForSeconds(0.3f) ;
		}
		//敌机导弹的发射相隔时间
        else if(currentMissile == MissileInfo.Enemy)
		{
			yield return new WaitForSeconds(0.1f);
		}else if(currentMissile == MissileInfo.Patriot)
		{
			yield return new WaitForEndOfFrame();
			
			// The first object found with targettag is the Patriot's initial target; FixedUpdate
			// may replace it with a nearer one in view.
			enemy = GameObject.FindGameObjectsWithTag(targettag);
			if(enemy.Length > 0)
			{
				target = enemy[0];
			}
		}
		launched = true;
	}
	
	
	
	
	// Update is called once per frame
	void FixedUpdate () {
		if(!maincamera.enabled)return;
		//Ray the target
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.5f,Screen.height*0.5f,0));
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,Mathf.Infinity))
		{
			// virtualTarget follows whatever lies under the screen centre.
			virtualTarget.transform.position = hit.point;
			if(launched)
			{
				if(currentMissile == MissileInfo.Tomahock){
					target = virtualTarget;
				}
				else if(currentMissile == MissileInfo.Enemy && GameObject.Find("F16_Fighter"))
				{
					virtualTarget.transform.position = GameObject.Find("F16_Fighter").transform.position;
					target = virtualTarget;
				}
			}
		}
		if(Seeker)
		{
			// timetolock counts physics steps: 4000 at the default 0.02 s step is 80 s.
			if(timetolock > DulationLock)
			{
				if(!locked &&  !target)
				{
			  		float  mindistance = Mathf.Infinity;
			  		if(GameObject.FindGameObjectsWithTag(targettag).Length > 0)
			  		{
						GameObject [] enemylist = GameObject.FindGameObjectsWithTag(targettag);
						for(int i =0 ; i < enemylist.Length;i++)
						{
							if(enemylist[i])
							{
								float distance = Vector3.Distance(enemylist[i].transform.position,transform.position);
								// Nearest candidate inside distanceLock wins: objects at 3000 and
								// 1200 units give the 1200 one, while one at 6000 is ignored.
								if(distanceLock > distance)
								{
									if(mindistance > distance)
									{
										mindistance = distance;
										target = enemylist[i];
									}
									locked = true;
								}
							}
						 }//end for
			  		 }
				}//end if
			  }else{
				timetolock ++;
			}
			
			if(!target){
				locked = false;
			}
			else {
				// Turning tightens every guided step: from 3, damping reaches 50 after 47 steps,
				// and 50 × 0.02 s is 1, so Slerp then snaps straight onto the target.
				damping ++;
				Quaternion guidinglocalRotation  =Quaternion.LookRotation(target.transform.position - transform.position);
				transform.rotation =  Quaternion.Slerp(transform.rotation,guidinglocalRotation,Time.fixedDeltaTime * damping);
				Vector3 dirCtoO = (target.transform.position - transform.position).normalized;
				float dotValue = Vector3.Dot(dirCtoO,transform.forward);
				// A target more than about 60 degrees off the nose at the default 0.5 is released,
				// letting the scan run again.
				if(dotValue < targetlockdirection)
				{
					target = null;
				
				}	
			}
			
		}
		
		//speed up
		
		if(Speed < SpeedMax){
			// Runs only while Speed is below SpeedMax; Start's speeds exceed the default SpeedMax
			// of 80, so for those types Speed stays fixed.
			Speed += SpeedMult;
		}
		
		// Speed is scaled by the physics step, so 20000 at 0.02 s gives 400 units per second along
		// forward, plus a random offset up to Noise on each axis, drawn anew every step.
		rigidbody.velocity = new Vector3(transform.forward.x * Speed  * Time.fixedDeltaTime + Random.Range(-Noise.x,Noise.x),transform.forward.y * Speed  * Time.fixedDeltaTime + Random.Range(-Noise.y,Noise.y),
										transform.forward.z * Speed  * Time.fixedDeltaTime + Random.Range(-Noise.z,Noise.z));
		
		//particle control
		if(currentMissile  == MissileInfo.Tomahock)
		{
			// Looks ahead twice the distance of one step so the fast missile detects a surface
			// before passing through it.
			if(Physics.Raycast(transform.position,transform.forward,out hit, (rigidbody.velocity * Time.fixedDeltaTime * 2).magnitude)  )
			{
				Vector3 pos1 = new Vector3(hit.point.x,hit.point.y+3,hit.point.z);
				Instantiate(explosion,pos1,Quaternion.identity);
				Instantiate(skid,pos1,Quaternion.identity);
				//break the tank
				Collider[] hitColliders = Physics.OverlapSphere(hit.point ,radius);
				foreach (Collider hits in hitColliders)
				{
					// Only Tank or Soldier tagged colliders inside radius receive Damage of 70.
					if(hits.gameObject.CompareTag("Tank") || hits.collider.CompareTag("Soldier")){
						hits.gameObject.SendMessage("Damage",70f, SendMessageOptions.DontRequireReceiver);	
					}
				}
				// Detached so the trail lingers 0.7 s after the missile object is destroyed.
				trail.transform.parent = null;
				Destroy(trail,0.7f);
				Destroy(this.gameObject);
				Destroy(virtualTarget);
				Resources.UnloadUnusedAssets();
			}
			
		}else if(currentMissile == MissileInfo.Enemy)
		{
			if(target == null) return;
			// Counts as a hit within 5 units of the target and no more than 5 units below it.
			if((transform.position.y >= target.transform.position.y - 5) && Vector3.Distance(transform.position,target.transform.position) < 5)
			{
				//这里设置首领的血条，
				if(GameObject.Find("F16_Fighter")){
					GameObject.Find("F16_Fighter").SendMessage("OnDamage",15f,SendMessageOptions.DontRequireReceiver);
				}
				particle.parent = null;
				Destroy(particle.gameObject,2);
				Destroy(this.gameObject);
				Destroy(virtualTarget);
				Resources.UnloadUnusedAssets(); 
			}
		}else  if(currentMissile == MissileInfo.Patriot)
		{
			// Starting bound: only candidates closer than 7000 units to the camera can replace the
			// target.
			float distance = 7000;
			if(GameObject.FindGameObjectsWithTag(targettag).Length > 0)
			{
				GameObject [] enemylist = GameObject.FindGameObjectsWithTag(targettag);
				for(int i =0 ; i < enemylist.Length;i++)
				{
					
					// A dot above 0.8 keeps candidates within about 37 degrees of the camera's
					// view direction.
					float dotValue = Vector3.Dot (Camera.main.transform.forward, (enemylist[i].transform.position - Camera.main.transform.position).normalized);
					if(enemylist[i] && dotValue >0.8f)
					{
						float distance2 = Vector3.Distance(enemylist[i].transform.position,Camera.main.transform.position);
						if(distance > distance2)
						{
							distance = distance2;
							target = enemylist[i];
						}
					}
				}
				
				if(target != null)
				{//如果目标存在
					// Within 20 units both missile and target are destroyed and the Patriot
					// explosion spawns at the missile.
					if(Vector3.Distance(target.transform.position,transform.position) < 20 )
					{
						Destroy(this.gameObject);
						Destroy(target);
						Destroy(virtualTarget);
						Instantiate(patriotExplosion, transform.position , Quaternion.identity);
					}
				}
				else{
						// Neither OnAction nor any scan so far found a target, so the missile
						// explodes at once.
						Destroy(this.gameObject);
						Destroy(virtualTarget);
					Instantiate(patriotExplosion,transform.position , Quaternion.identity);}
			}
		}
	}

}
