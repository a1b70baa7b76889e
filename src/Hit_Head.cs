/*
 * Damages whichever known components the root carries with a fixed 100 instead of the bullet's
 * damage, plays hit audio, then runs the base handling.
 */
using UnityEngine;

public class Hit_Head : AS_BulletHiter
{
    public override void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
        // Status and SoldierBehaviour get true here, where a body hit passes false.
        if (RootObject.GetComponent<Status>())
            RootObject.GetComponent<Status>().ApplyDamage(100, bullet.transform.forward * bullet.HitForce, 2, true);

        if (RootObject.GetComponent<upTerrorBehaviour>())
            RootObject.GetComponent<upTerrorBehaviour>().ApplyDamage(100, bullet.transform.forward * bullet.HitForce, Random.Range(0, 2), false);

        if (RootObject.GetComponent<SoldierBehaviour>())
            RootObject.GetComponent<SoldierBehaviour>().Damage(100f, true);

        AddAudio(hit.point);

        base.OnHit(hit, bullet);
    }
}
