// The player's bullet and the hit zones it strikes (job 17).
using GlobalInfo;
using UnityEngine;
using Xunit;

/// <summary>
/// The camera sits at the origin and every target is placed on the z axis ahead of it, which is the
/// line these tests expect the gun's shot to follow, so the nearer target is struck first.
/// </summary>
public class BulletTests : GameTest
{
    readonly GameObject gameManager;
    readonly Gun gun;

    public BulletTests()
    {
        // The object is named GameManager because the first test attaches ResultLog to it, and
        // that is where the death reports are expected to arrive.
        gameManager = new GameObject("GameManager");
        MainCamera();
        GameObject bullet = EngineHost.Prefab("Bullet");
        bullet.AddComponent<AS_Bullet>();
        gun = new GameObject("gun").AddComponent<Gun>();
        gun.Bullet = bullet;
    }

    // A character straight ahead with one hit zone of the given kind.
    static GameObject Target<TZone>(float distance, params System.Type[] parts) where TZone : AS_BulletHiter
    {
        var character = new GameObject("Soldier");
        foreach (System.Type t in parts) character.AddComponent(t);
        var zone = new GameObject("zone");
        // The zone is parented before it is placed, so the world position given is the one kept.
        // The tests rely on a hit on this child reaching the Status or SoldierBehaviour added to
        // the parent.
        zone.transform.parent = character.transform;
        zone.transform.position = new Vector3(0, 0, distance);
        zone.AddComponent<Collider>();
        zone.AddComponent<TZone>();
        return character;
    }

    void Fire()
    {
        gun.Shoot();
        EngineHost.Run(1);
    }

    [Fact]
    public void Zones_pass_the_hit_on_to_the_character_they_belong_to()
    {
        // The head zone at 20 lies in front of the body zone at 30, so the first shot stops at the
        // enemy, and that kill is logged with shootstate true.
        var enemy = Target<Hit_Head>(20, typeof(Status)).GetComponent<Status>();
        var soldier = Target<Hit_Body>(30, typeof(SoldierBehaviour)).GetComponent<SoldierBehaviour>();
        soldier.blood_prefab = soldier.frontDie = soldier.backDie = EngineHost.Prefab("remains");
        var results = new System.Collections.Generic.List<DeadEnemyResult>();
        gameManager.AddComponent<ResultLog>().results = results;

        Fire();
        Assert.Equal(0, enemy.hp);
        Assert.True(results[0].shootstate);
        Fire();
        Assert.Single(results);   // a hit after death counts for nothing
        Assert.Equal(40f, soldier.health);   // behind the first zone, untouched

        // Destroying the enemy takes its zone out of the ray's path, so the third shot reaches the
        // soldier's body zone.
        Object.Destroy(enemy.gameObject);
        Fire();
        Assert.False(soldier);   // 50 from a body hit is more than its 40
        Assert.False(results[1].shootstate);
    }

    [Fact]
    public void A_surface_zone_or_a_bare_collider_stops_the_bullet_unharmed()
    {
        // A collider with no zone script stands at 10, in front of the head zone at 20.
        var wall = new GameObject("wall");
        wall.transform.position = new Vector3(0, 0, 10);
        wall.AddComponent<Collider>();
        var enemy = Target<Hit_Head>(20, typeof(Status)).GetComponent<Status>();
        Fire();
        Assert.Equal(100, enemy.hp);
        Assert.Empty(EngineHost.Objects.FindAll(g => g.activeInHierarchy && g.GetComponent<AS_Bullet>()));

        Object.Destroy(wall);
        // With the wall gone, a Hit_Normal zone at 5, on a character with no parts, must also stop
        // the shot before it reaches the enemy.
        Target<Hit_Normal>(5);
        Fire();
        Assert.Equal(100, enemy.hp);
    }

    class ResultLog : MonoBehaviour
    {
        public System.Collections.Generic.List<DeadEnemyResult> results;
        /// <summary>
        /// DeadResult is private and nothing in this file calls it, yet the test reads what it
        /// adds. It is reached by its name and parameter type, so renaming it leaves the list
        /// empty.
        /// </summary>
        void DeadResult(DeadEnemyResult result) => results.Add(result);
    }
}
