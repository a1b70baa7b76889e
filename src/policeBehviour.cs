/*
 * Tracks this unit's hit points and animations, and on death tells the GameManager object
 * processGame false.
 */
using UnityEngine;

public class policeBehviour : MonoBehaviour {
	public bool attackflag;
	public float hp = 10;
	// Use this for initialization
	void Start () {
		animation.CrossFade("Crouch with aimed");
	}
	
	public void ApplyDamagefromEnemy(int damage)
	{
		// Ignores damage once dead, so death handling runs once.
		if(hp <= 0)return;
		hp-=damage;
		if(hp <= 0){
			animation.CrossFade("Dead with Standing");
			GameObject.Find("GameManager").SendMessage("processGame",false,SendMessageOptions.DontRequireReceiver);
		}
	}
	// Update is called once per frame
	void Update () {
		if(attackflag && hp > 0){
			animation.CrossFade("Crouch with single fire");
		}
	}
}
