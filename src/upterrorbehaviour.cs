/*
 * Tracks an enemy's hp, swaps it for a ragdoll at zero, and plays a crouch-fire animation each
 * frame while attackflag is set.
 */
using UnityEngine;

public class upTerrorBehaviour : MonoBehaviour {

	public bool attackflag = false;
	public GameObject ragdoll;

	public float hp = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	public void ApplyDamage(int damage,Vector3 velosity,int deadIndex,bool shootState){
		// Ignores further damage once hp is gone, so only one ragdoll spawns.
		if(hp<=0.0f)
		{
			return;
		}
		hp -= damage;
		if(hp<=0.0f)
		{
			Instantiate (ragdoll,transform.position,transform.rotation);
			Destroy(gameObject);
		}
	}
	

	// Update is called once per frame
	void Update () {
		
		if(attackflag == true && hp > 0.0f)
		{
			animation.CrossFade("Crouch with single fire");
		}
	}
}
