// The enemies, their aircraft and their missiles (jobs 12 to 16, 21 and 22).
using System.Collections.Generic;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests lay a level scene with Lay and then play timed steps through Scene. The missile,
/// launcher and police tests build their objects by hand, and they run the host directly with
/// EngineHost.Run or Frame.
/// </summary>
public class EnemyTests : GameTest
{
    /// <summary>
    /// Builds the argument the tests send as a doCommand message. pathNo defaults to 0, the first
    /// path of the given type.
    /// </summary>
    static AICommand Command(int pathType, int pathNo = 0) => new AICommand { pathType = pathType, pathNo = pathNo };

    // Takes what missiles and enemies send.
    class Target : MonoBehaviour
    {
        /// <summary>
        /// Damage and OnDamage add into the same total. A missile test can therefore check the
        /// damage dealt whichever of the two message names the sender uses.
        /// </summary>
        public float taken;
        void Damage(float value) => taken += value;
        void OnDamage(float value) => taken += value;
        public DeadEnemyResult dead;
        /// <summary>
        /// Keeps only the latest death report. A later report replaces the earlier one.
        /// </summary>
        void DeadResult(DeadEnemyResult result) => dead = result;
    }

    static Target Tagged(string tag, float x, float z)
    {
        // The object's name and tag are the same. The missile code is expected to find its targets
        // by tag.
        var target = new GameObject(tag) { tag = tag };
        target.transform.position = new Vector3(x, 0, z);
        target.AddComponent<Collider>().radius = 2;
        return target.AddComponent<Target>();
    }

    [Fact]
    public void Terror_looks_around_then_attacks_along_its_path_until_its_time_is_up()
    {
        // The asserts fall at 1, 6, 13 and 17 seconds after the AI start press (1, then +5, +7 and
        // +4). The terror looks around first, then walks to attack without firing, fires by 13 s,
        // and is idle on its next path by 17 s.
        var level = Lay<ManageLevel45>("press:playbuttonrelease", "press:AIactionStart", "wait:1");
        var terror = level.sitTerror.GetComponent<TerrorBehaviour>();
        Assert.True(level.sitTerror.GetComponent<Animation>().IsPlaying("Looking_Around"));
        Scene.Play("wait:5");
        Assert.Equal((int)TerroristCommandPathType.ATTACK, terror.getcurPathtype());
        Assert.Equal((int)CommandNo.CMD_WALK, terror.getCurcommandNO());
        Assert.Equal(0, Count("bullet(Clone)"));
        Scene.Play("wait:7");
        Assert.True(Count("bullet(Clone)") > 0);
        Assert.Equal(0, terror.getCurpathNO());
        Scene.Play("wait:4");
        Assert.Equal((int)CommandNo.CMD_IDLE, terror.getCurcommandNO());
        Assert.Equal(1, terror.getCurpathNO());
    }

    [Fact]
    public void Terror_shoots_a_hostage_once_and_the_mission_fails()
    {
        var level = Lay<ManageLevel2>("press:playbuttonrelease");
        // The People tag marks the object as a hostage, so shooting it is what fails the mission.
        // The test then checks that the terror fires one bullet and no more.
        var hostage = new GameObject("hostage") { tag = "People" };
        level.sleepTerror.GetComponent<TerrorBehaviour>().target = hostage.transform;
        level.sleepTerror.SendMessage("doCommand", Command((int)TerroristCommandPathType.ATTACK));
        Scene.Play("wait:8");
        Assert.Equal("Civilain have died", level.appendixfail.text);
        Scene.Play("wait:3");
        Assert.Equal(1, Count("bullet(Clone)"));
    }

    [Fact]
    public void Terror_at_the_end_of_an_escape_path_fails_the_mission()
    {
        var level = Lay<ManageLevel2>("press:playbuttonrelease");
        var terror = level.sitTerror.GetComponent<TerrorBehaviour>();
        // Moving the first escape waypoint 6 units aside lengthens the run. The escape must still
        // be unfinished at 0.5 s and must have failed the mission by 3.5 s.
        terror.runawaywaypoints1[0].position += new Vector3(6, 0, 0);
        level.sitTerror.SendMessage("doCommand", Command((int)TerroristCommandPathType.RUN));
        Scene.Play("wait:0.5");
        Assert.Equal("", level.appendixfail.text);
        Scene.Play("wait:3");
        Assert.Equal("Enemy Escaped!", level.appendixfail.text);
    }

    [Fact]
    public void Terror_dead_or_crouching_stops()
    {
        var level = Lay<ManageLevel2>("press:playbuttonrelease", "press:AIactionStart", "wait:1");
        var dead = level.sitTerror.GetComponent<TerrorBehaviour>();
        // All colliders must be off immediately after the message, before any time passes. The
        // behaviour and its Animation are only expected to stop 6 seconds later.
        level.sitTerror.SendMessage("DeadAction", true);
        Assert.All(level.sitTerror.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
        Scene.Play("wait:6");
        Assert.False(dead.enabled);
        Assert.False(level.sitTerror.GetComponent<Animation>().enabled);
        level.sitTerror.SendMessage("doCommand", Command((int)TerroristCommandPathType.ATTACK));
        // Once dead, the terror ignores the attack command and keeps its last path type.
        Assert.Equal((int)TerroristCommandPathType.LOOKING_AROUND, dead.getcurPathtype());

        var crouching = level.sleepTerror.GetComponent<TerrorBehaviour>();
        Assert.Equal((int)TerroristCommandPathType.ATTACK, crouching.getcurPathtype());
        // The sleeping terror is already on its attack path. A crouch command is expected to
        // disable it at once, with no wait in between.
        level.sleepTerror.SendMessage("doCommand", Command((int)TerroristCommandPathType.CROUCH));
        Assert.False(crouching.enabled);
        Assert.False(level.sleepTerror.GetComponent<Animation>().enabled);
    }

    [Fact]
    public void Soldier_idle_fires_each_shot_period_in_range()
    {
        var level = Lay<ManageLevel7>();
        // The offset has length 100 (60 by 80), which takes soldier4 out of range. The other four
        // soldiers then fire one missile each: 4 by 3.1 s and 8 by 6.1 s.
        level.soldier4.transform.position += new Vector3(60, 0, -80);
        Scene.Play("wait:3.1");
        Assert.Equal(4, Count("groundToAirMissile(Clone)"));
        Scene.Play("wait:3");
        Assert.Equal(8, Count("groundToAirMissile(Clone)"));
    }

    [Fact]
    public void Soldier_aggressive_walks_its_waypoints_and_fires()
    {
        var level = Lay<ManageLevel7>();
        // A clone of the level's soldier gets its own missile prefab, so its shots are counted
        // apart from the groundToAirMissile clones the level's soldiers fire.
        var walker = ((GameObject)Object.Instantiate(level.soldier, level.soldier.transform.position, Quaternion.identity)).GetComponent<SoldierBehaviour>();
        walker.currentType = AIType.Aggresive;
        walker.groundToAirMissile = EngineHost.Prefab("missile");
        Vector3 start = walker.transform.position;
        // The waypoints lie 50 units ahead and 50 behind. After one second the walker must be more
        // than 15 units toward the first, with exactly one missile fired.
        walker.wayPoints = new[] { start + new Vector3(0, 0, 50), start + new Vector3(0, 0, -50) }
            .Select(p => new GameObject("waypoint") { transform = { position = p } }.transform).ToArray();
        Scene.Play("wait:1");
        Assert.True(walker.transform.position.z > start.z + 15);
        Assert.Equal(1, Count("missile(Clone)"));
        Assert.True(walker.GetComponent<Animation>().IsPlaying("HoldingWeapon"));
    }

    [Fact]
    public void Soldier_damaged_to_nothing_leaves_a_body_and_reports_its_death()
    {
        var level = Lay<ManageLevel7>("wait:10");
        var soldier = level.soldier1.GetComponent<SoldierBehaviour>();
        // The first 30 must leave the soldier alive and the second must end it. The death leaves
        // one death pose (front or back) and one blood clone, and adds one to the level's body
        // shot count.
        soldier.Damage(30f, false);
        Scene.Play("wait:0.1");
        Assert.True(soldier);
        soldier.Damage(30f, false);
        Scene.Play("wait:0.1");
        Assert.False(soldier);
        Assert.Equal(1, Count("frontDie(Clone)") + Count("backDie(Clone)"));
        Assert.Equal(1, Count("blood_prefab(Clone)"));
        Assert.Equal(1, level.bodyshotcount);
    }

    [Fact]
    public void Fighter_loops_its_waypoints()
    {
        var level = Lay<ManageLevel6>();
        // The fighter is cloned at the origin and given two waypoints 40 units ahead and 40
        // behind, at speed 40.
        var fighter = ((GameObject)Object.Instantiate(level.helicopter, Vector3.zero, Quaternion.identity)).GetComponent<FighterBehaviour>();
        fighter.speed = 40;
        fighter.waypoints = new[] { new Vector3(0, 0, 40), new Vector3(0, 0, -40) }
            .Select(p => new GameObject("waypoint") { transform = { position = p } }.transform).ToArray();
        var seen = new List<int> { 0 };
        // Frames are stepped one at a time, up to 1000, and each change of the private
        // currentIndex is recorded. The field is read by that exact name.
        for (int i = 0; i < 1000 && seen.Count < 3; i++)
        {
            EngineHost.Frame();
            if ((int)Get(fighter, "currentIndex") != seen.Last()) seen.Add((int)Get(fighter, "currentIndex"));
        }
        // The index has to go back to 0 after 1, so the path loops instead of stopping at its end.
        Assert.Equal(new[] { 0, 1, 0 }, seen);
    }

    [Fact]
    public void Fighter_explodes_at_each_hit_smokes_below_70_and_goes_down_below_0()
    {
        var level = Lay<ManageLevel6>("wait:1");
        var fighter = level.helicopter.GetComponent<FighterBehaviour>();
        // The smoke is switched off before each check, so the asserts show whether a hit turns it
        // on.
        fighter.smoke.SetActive(false);
        level.helicopter.SendMessage("OnDamage", 60f);
        level.helicopter.SendMessage("OnDamage", 60f);
        Assert.Equal(40f, fighter.health);   // the player is not out yet: below 50 it takes no more

        // Nine more seconds bring the total to 10, past the point the earlier note says the
        // helicopter waits for.
        Scene.Play("wait:9");
        fighter.smoke.SetActive(false);
        level.helicopter.SendMessage("OnDamage", 20f);
        Assert.False(fighter.smoke.activeSelf);
        level.helicopter.SendMessage("OnDamage", 20f);
        Assert.True(fighter.smoke.activeSelf);
        // After the second 20-point hit the smoke must be on with start size 10. The test also
        // expects three explosion clones by this point.
        Assert.Equal(10f, fighter.smoke.GetComponent<ParticleSystem>().startSize);
        Assert.Equal(3, Count("explosion(Clone)"));
        // A 70-point hit must set heliDestroyed at once. The fighter itself is expected to be gone
        // 0.1 s later, leaving one death explosion.
        level.helicopter.SendMessage("OnDamage", 70f);
        Assert.True(MainGameInfo.heliDestroyed);
        Scene.Play("wait:0.1");
        Assert.False(fighter);
        Assert.Equal(1, Count("deathExplosion(Clone)"));
    }

    [Fact]
    public void Launcher_turns_to_the_helicopter_and_fires_once_per_delay_until_it_is_down()
    {
        var helicopter = new GameObject("helicopter");
        // Seen from the launcher at the origin, the helicopter is 45 degrees between x and z and
        // 20 units up.
        helicopter.transform.position = new Vector3(30, 20, 30);
        var launcher = new GameObject("launcher");
        launcher.AddComponent<Animation>();
        var anti = launcher.AddComponent<AntiHelictoperLauncherBehaviour>();
        anti.helicopter = helicopter.transform;
        anti.shotPos = launcher.transform;
        anti.bullet = EngineHost.Prefab("rocket");
        anti.rotInterpolation = 5;
        EngineHost.Run(1.2f);
        Assert.Equal(3, Count("rocket(Clone)"));
        // The launcher's forward is compared with the flat direction (1,0,1), so it turns only
        // about the vertical axis.
        Assert.True(Vector3.Angle(launcher.transform.forward, new Vector3(1, 0, 1)) < 5);
        GameObject rocket = EngineHost.Objects.First(g => g.name == "rocket(Clone)");
        // Since shotPos is the launcher at the origin, the helicopter's position is also the
        // direction from the launch point. Each rocket must leave within 1 degree of it, climb
        // included.
        Assert.True(Vector3.Angle(rocket.transform.forward, helicopter.transform.position) < 1);

        // With the helicopter marked down, no rocket may be added in the next 2 seconds, and the
        // launcher must play its idle clip.
        MainGameInfo.heliDestroyed = true;
        EngineHost.Run(2);
        Assert.Equal(3, Count("rocket(Clone)"));
        Assert.True(launcher.GetComponent<Animation>().IsPlaying("AntiIdle"));
    }

    static MoverMissile Missile(MoverMissile.MissileInfo kind)
    {
        GameObject missile = EngineHost.Prefab("missile");
        missile.AddComponent<Rigidbody>();
        var mover = missile.AddComponent<MoverMissile>();
        mover.currentMissile = kind;
        // Noise is zeroed so the flight is the same on every run, which the exact blast position
        // asserted later depends on.
        mover.Noise = Vector3.zero;
        mover.explosion = EngineHost.Prefab("blast");
        // Skid and patriotExplosion share one prefab, so Count("skid(Clone)") counts either of
        // them.
        mover.skid = mover.patriotExplosion = EngineHost.Prefab("skid");
        mover.trail = new GameObject("trail");
        mover.trail.transform.parent = missile.transform;
        mover.particle = mover.trail.transform;
        return mover;
    }

    /// <summary>
    /// Only a copy flies. It starts at the origin and faces the given direction, and the prefab
    /// built by Missile stays where it is.
    /// </summary>
    static void Launch(MoverMissile missile, Vector3 direction) =>
        Object.Instantiate(missile, Vector3.zero, Quaternion.LookRotation(direction));

    [Fact]
    public void Tomahawk_explodes_where_it_strikes_and_damages_tanks_and_soldiers_in_radius()
    {
        MainCamera();
        // The tank straight ahead at 60 is what the missile strikes. The other targets test how
        // damage spreads: a soldier 10 to the side, a tank 200 away, and an untagged object 10 to
        // the other side.
        Target tank = Tagged("Tank", 0, 60), soldier = Tagged("Soldier", 10, 60), far = Tagged("Tank", 200, 60), other = Tagged("Untagged", -10, 60);
        var gameManager = new GameObject("GameManager").AddComponent<Target>();
        // A real SoldierBehaviour about 5.4 units from the tank shows how a blast kills a soldier
        // and reports it to GameManager with shootstate false.
        var rifleman = new GameObject("Soldier") { tag = "Soldier", transform = { position = new Vector3(-5, 0, 62) } };
        rifleman.AddComponent<Collider>();
        var behaviour = rifleman.AddComponent<SoldierBehaviour>();
        behaviour.blood_prefab = EngineHost.Prefab("blood_prefab");
        behaviour.frontDie = behaviour.backDie = EngineHost.Prefab("die");
        Launch(Missile(MoverMissile.MissileInfo.Tomahock), Vector3.forward);
        EngineHost.Run(1);
        Assert.Equal(70f, tank.taken);
        Assert.Equal(70f, soldier.taken);
        Assert.False(behaviour);
        Assert.True(gameManager.dead.name == "Soldier" && !gameManager.dead.shootstate);
        Assert.DoesNotContain("Error", Log.ToString());
        // The untagged object is as close as the tagged soldier but must take nothing, so the
        // blast damages by tag and not only by distance.
        Assert.Equal(0f, far.taken + other.taken);
        // The ray from the origin meets the tank's sphere of radius 2 at z = 60 - 2 = 58. The
        // blast is expected 3 units above that point.
        Assert.Equal(new Vector3(0, 3, 58), EngineHost.Objects.Single(g => g.name == "blast(Clone)").transform.position);
        Assert.Equal(0, Count("missile(Clone)"));
    }

    [Fact]
    public void Enemy_missile_homes_on_the_fighter_and_damages_it()
    {
        MainCamera();
        Target fighter = Tagged("F16_Fighter", 0, 60);
        // The fighter is 30 units above the flat launch line, so only a homing missile can reach
        // it. It must take 15 damage within 3 seconds, and the missile must be gone.
        fighter.transform.position += new Vector3(0, 30, 0);
        MoverMissile missile = Missile(MoverMissile.MissileInfo.Enemy);
        missile.Seeker = true;
        Launch(missile, Vector3.forward);
        EngineHost.Run(3);
        Assert.Equal(15f, fighter.taken);
        Assert.Equal(0, Count("missile(Clone)"));
    }

    [Fact]
    public void Patriot_destroys_the_nearest_tagged_enemy_in_view()
    {
        MainCamera();
        // The near and far enemies lie straight ahead at 100 and 300. The aside one lies 90
        // degrees off the launch direction. Only the nearest one in view may be destroyed.
        Target near = Tagged("Enemy", 0, 100), far = Tagged("Enemy", 0, 300), aside = Tagged("Enemy", 100, 0);
        MoverMissile missile = Missile(MoverMissile.MissileInfo.Patriot);
        missile.targettag = "Enemy";
        Launch(missile, Vector3.forward);
        EngineHost.Run(1);
        Assert.False(near);
        Assert.True(far && aside);
        Assert.Equal(1, Count("skid(Clone)"));
        Assert.Equal(0, Count("missile(Clone)"));
    }

    [Fact]
    public void Dog_walks_its_waypoints_with_an_idle_clip_at_each()
    {
        var level = Lay<SendMessagetoenemy>();
        var dog = level.dog.GetComponent<ShepheredBehaviour>();
        string[] idles = { "start & End Eating", "Idled", "Rest" };
        // This overload passes when any of the three idle clips is playing.
        Assert.Contains(idles, level.dog.GetComponent<Animation>().IsPlaying);
        Vector3 ahead = level.dog.transform.position + new Vector3(0, 0, 15);
        // The first waypoint is kept and a second is added 15 units ahead, which gives the dog a
        // known point to walk to.
        dog.idle_waypoints = new[] { dog.idle_waypoints[0], new GameObject("waypoint") { transform = { position = ahead } }.transform };
        int frames = 0;
        while (Vector3.Distance(level.dog.transform.position, ahead) >= 3 && frames++ < 500) EngineHost.Frame();
        EngineHost.Frame();
        Assert.Contains(idles, level.dog.GetComponent<Animation>().IsPlaying);
    }

    [Fact]
    public void Dog_dies_of_a_headshot_and_walks_again_after_a_body_shot()
    {
        var level = Lay<SendMessagetoenemy>("wait:1.1");
        var dog = level.dog.GetComponent<ShepheredBehaviour>();
        var clips = level.dog.GetComponent<Animation>();
        // Argument 1 must play Hit Front and hold the dog still for 0.5 s. By 1.1 s it must be
        // moving again.
        level.dog.SendMessage("DeadAction", 1, SendMessageOptions.DontRequireReceiver);
        Assert.True(clips.IsPlaying("Hit Front"));
        Vector3 hit = level.dog.transform.position;
        Scene.Play("wait:0.5");
        Assert.Equal(hit, level.dog.transform.position);
        Scene.Play("wait:0.6");
        Assert.NotEqual(hit, level.dog.transform.position);

        // Argument 0 must play Death at once. The behaviour and all colliders are expected to be
        // off 1.1 s later.
        level.dog.SendMessage("DeadAction", 0, SendMessageOptions.DontRequireReceiver);
        Assert.True(clips.IsPlaying("Death"));
        Scene.Play("wait:1.1");
        Assert.False(dog.enabled);
        Assert.All(level.dog.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
    }

    [Fact]
    public void UpTerror_crouch_fires_while_attacking_and_becomes_a_ragdoll_when_shot_down()
    {
        var level = Lay<ManageLevel6>();
        var up = level.upterror.GetComponent<upTerrorBehaviour>();
        up.attackflag = true;
        Scene.Play("wait:0.1");
        Assert.True(level.upterror.GetComponent<Animation>().IsPlaying("Crouch with single fire"));
        // The first 5 points must leave it alive. 15 in all must destroy it and leave one ragdoll
        // clone.
        up.ApplyDamage(5, Vector3.zero, 0, false);
        Scene.Play("wait:0.1");
        Assert.True(up);
        up.ApplyDamage(5, Vector3.zero, 0, false);
        up.ApplyDamage(5, Vector3.zero, 0, false);
        Scene.Play("wait:0.1");
        Assert.False(up);
        Assert.Equal(1, Count("ragdoll(Clone)"));
    }

    [Fact]
    public void Police_aims_fires_while_attacking_and_falls_once_its_hp_is_gone()
    {
        // The ManageLevel2 scene is laid so the police has a level to report its fall to. The
        // police object itself is built here, outside that scene.
        Lay<ManageLevel2>();
        var police = new GameObject("police");
        var clips = police.AddComponent<Animation>();
        var behaviour = police.AddComponent<policeBehviour>();
        EngineHost.Frame();
        Assert.True(clips.IsPlaying("Crouch with aimed"));
        behaviour.attackflag = true;
        EngineHost.Frame();
        Assert.True(clips.IsPlaying("Crouch with single fire"));
        police.SendMessage("ApplyDamagefromEnemy", 10);
        EngineHost.Frame();
        Assert.True(clips.IsPlaying("Dead with Standing"));
        // The captured console must hold this text from ManageLevel2.processGame after the fall.
        Assert.Contains("ManageLevel2.processGame can't take False", Log.ToString());
    }
}
