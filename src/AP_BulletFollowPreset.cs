/*
 * Drives an action camera through a bullet's flight. On firing it trails the bullet from behind;
 * on first detection it swings to a side view with slow motion; on target detection it closes in;
 * on hit it stops following and looks at the target. Each handler does nothing when no camera is
 * set, and otherwise ends by calling the base handler.
 */
using UnityEngine;

public class AP_BulletFollowPreset : AS_ActionPreset 
{
	
	/// <summary>
	/// Scales the camera's offset from the bullet; at 1 the firing view sits one unit behind it, at
	/// 2 two units.
	/// </summary>
	public float ZoomMulti = 1;

    public override void Shoot(GameObject bullet) 
    {
		if(!ActionCam)
			return;

		ActionCam.InAction = false;
		ActionCam.ObjectLookAt = bullet;
		ActionCam.ObjectFollowing = bullet;
		
		ActionCam.SetPosition(bullet.transform.position - (bullet.transform.forward * ZoomMulti), false);

        base.Shoot(bullet);
    }


    public override void FirstDetected(AS_Bullet bullet, AS_BulletHiter target, Vector3 point)
    {
		if(!ActionCam)
			return;
		
		// Takes over only when the camera isn't already in an action, so a repeated detection
		// doesn't restart it; Shoot clears InAction.
		if(!ActionCam.InAction)
		{
			ActionCam.ObjectLookAt = bullet.gameObject;
			ActionCam.ObjectFollowing = bullet.gameObject;
            ActionCam.Follow = true;
            ActionCam.SetPosition(bullet.transform.position + bullet.transform.right * ZoomMulti - bullet.transform.forward * 2 * ZoomMulti, false);
			ActionCam.ActionBullet(4);
			ActionCam.SlowmotionNow(0.1f, 4);
		}

        base.FirstDetected(bullet, target, point);
    }

    public override void TargetDetected(AS_Bullet bullet, AS_BulletHiter target, Vector3 point)
    {
		if(!ActionCam)
			return;
		
		if(!ActionCam.HitTarget)
		{
			ActionCam.ObjectLookAt = bullet.gameObject;
			ActionCam.ObjectFollowing = bullet.gameObject;
			ActionCam.ActionBullet(2.5f);
            ActionCam.Follow = true;
			ActionCam.LengthOffset = -(ActionCam.Length - 1);
			ActionCam.SetPosition(bullet.transform.position + bullet.transform.right * ZoomMulti - bullet.transform.forward * ZoomMulti, ActionCam.Detected);

		}
        base.TargetDetected(bullet, target, point);
    }

    public override void TargetHited(AS_Bullet bullet, AS_BulletHiter target, Vector3 point)
    {
		if(!ActionCam)
			return;

		// Following is switched off before the camera is pinned at its current position, so it
		// stays put while turning to the target.
		ActionCam.Follow = false;
		ActionCam.ObjectFollowing = null;
		ActionCam.ObjectLookAt = target.gameObject;
		ActionCam.ActionBullet(2f);
        ActionCam.SlowmotionNow(0.1f, 0.5f);
		ActionCam.SetPosition(ActionCam.transform.position, true);
        base.TargetHited(bullet, target, point);
    }

    
}
