using UnityEngine;

/// <summary>
/// What the kill camera does as a bullet flies. The gun hands its preset on to each bullet, and the
/// bullet calls these hooks; AP_BulletFollowPreset says how the camera moves, and this base keeps the
/// camera's Detected and HitTarget flags.
/// </summary>
public class AS_ActionPreset : MonoBehaviour
{
	public AS_ActionCamera ActionCam;

	public virtual void Shoot(GameObject bullet)
	{
	}

	public virtual void FirstDetected(AS_Bullet bullet, AS_BulletHiter target, Vector3 point)
	{
	}

	public virtual void TargetDetected(AS_Bullet bullet, AS_BulletHiter target, Vector3 point)
	{
		if (ActionCam)
			ActionCam.Detected = true;
	}

	public virtual void TargetHited(AS_Bullet bullet, AS_BulletHiter target, Vector3 point)
	{
		if (ActionCam)
			ActionCam.HitTarget = true;
	}
}
