using UnityEngine;

/// <summary>
/// The health of a character that the player's bullets hit: the enemies, the hostages and the dog. On
/// the dog every hit goes to the level manager as processGame 1 (headshot) or 2 (body shot). Elsewhere
/// hits take hp down, and at 0 the character gets DeadAction and the manager DeadResult.
/// </summary>
public class Status : MonoBehaviour
{
	public int hp = 100;

	public void ApplyDamage(int damage, Vector3 velocity, int deadIndex, bool shootState)
	{
		if (GetComponent<ShepheredBehaviour>())
		{
			GameObject.Find("GameManager").SendMessage("processGame", shootState ? 1 : 2, SendMessageOptions.DontRequireReceiver);
			return;
		}
		// Hits after death are ignored, so each death is reported once.
		if (hp <= 0)
			return;
		hp -= damage;
		if (hp <= 0)
		{
			SendMessage("DeadAction", shootState, SendMessageOptions.DontRequireReceiver);
			GlobalInfo.DeadEnemyResult result = new GlobalInfo.DeadEnemyResult(gameObject.name, shootState);
			GameObject.Find("GameManager").SendMessage("DeadResult", result, SendMessageOptions.DontRequireReceiver);
		}
	}
}
