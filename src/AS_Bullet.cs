using UnityEngine;

/// <summary>
/// The player's bullet. It flies forward looking ahead along its path and tells its preset when a hit
/// zone first comes into view, when that zone is a few frames' travel away and when it is hit; then the
/// zone takes the hit and the bullet is gone. A collider with no hit zone just stops it.
/// </summary>
public class AS_Bullet : MonoBehaviour
{
	// A sniper round kills wherever it lands; the zone decides whether it was a headshot.
	public int Damage = 100;
	public float HitForce = 50f;
	public float Speed = 300f;
	public float LifeTime = 3f;
	public AS_ActionPreset ActionPreset;

	private bool firstDetected;
	private bool targetDetected;

	void Start()
	{
		if (ActionPreset)
			ActionPreset.Shoot(gameObject);
		Destroy(gameObject, LifeTime);
	}

	void Update()
	{
		float travel = Speed * Time.deltaTime;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit))
		{
			AS_BulletHiter target = hit.collider.GetComponent<AS_BulletHiter>();
			if (target && !firstDetected)
			{
				firstDetected = true;
				if (ActionPreset)
					ActionPreset.FirstDetected(this, target, hit.point);
			}
			if (target && !targetDetected && hit.distance <= travel * 3)
			{
				targetDetected = true;
				if (ActionPreset)
					ActionPreset.TargetDetected(this, target, hit.point);
			}
			if (hit.distance <= travel)
			{
				if (target)
				{
					if (ActionPreset)
						ActionPreset.TargetHited(this, target, hit.point);
					target.OnHit(hit, this);
				}
				Destroy(gameObject);
				return;
			}
		}
		transform.position += transform.forward * travel;
	}
}
