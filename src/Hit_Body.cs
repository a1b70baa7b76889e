/*
 * Damages whichever of three known components the root carries, plays hit audio at the impact
 * point, then runs the base handling.
 */
using UnityEngine;

public class Hit_Body : AS_BulletHiter {

    public override void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
        if (RootObject.GetComponent<Status>())
            RootObject.GetComponent<Status>().ApplyDamage(bullet.Damage, bullet.transform.forward * bullet.HitForce, Random.Range(0, 2), false);

        if (RootObject.GetComponent<upTerrorBehaviour>())
            RootObject.GetComponent<upTerrorBehaviour>().ApplyDamage(bullet.Damage, bullet.transform.forward * bullet.HitForce, Random.Range(0, 2), false);

        // Takes a fixed 50 rather than the bullet's damage.
        if (RootObject.GetComponent<SoldierBehaviour>())
            RootObject.GetComponent<SoldierBehaviour>().Damage(50f, false);

        AddAudio(hit.point);

        base.OnHit(hit, bullet);
    }
}
