// The boot and splash scripts and the level managers, played through the scenes the example lays out
// (jobs 1 to 11).
using System.IO;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Read again on each use, because every Lay builds a new scene with a new player and gun.
    /// </summary>
    static Gun Rifle => Scene.Player.GetComponent<GunHanddle>().CurrentGun;

    [Fact]
    public void Boot_reads_saved_progress_and_purchases_then_opens_the_menu()
    {
        // The saved MaxLevel must come through as maxLevelIndex. level_five_purchased is set to 7
        // beforehand to show that the boot overwrites it. The constructor deleted the saved file,
        // so the value read is 0.
        PlayerPrefs.SetInt("MaxLevel", 3);
        MainGameInfo.level_five_purchased = 7;
        Lay<splashstartbehaviour>();
        Assert.Equal(3, MainGameInfo.maxLevelIndex);
        Assert.Equal(0, MainGameInfo.level_five_purchased);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Each_splash_opens_its_own_scene_and_SplashBehaviour_the_current_level()
    {
        // Each splash script loads a fixed scene index when it is laid, and two of them share 14.
        // SplashBehaviour instead follows the current level: ThirdStage loads 5.
        var routes = new (string script, int level)[] { ("SplashBehaviourlv2", 4), ("splashbehavior3", 6), ("splashBehaviour4", 8),
            ("splashBehaviour5", 3), ("splashbehviour6", 12), ("splashbehviour7", 14), ("splashbehviour8", 14) };
        foreach (var (script, level) in routes)
        {
            Scene.Lay(script);
            Assert.Equal(level, Application.loadedLevel);
        }
        MainGameInfo.currentLevel = GameLevel.ThirdStage;
        Scene.Lay("SplashBehaviour");
        Assert.Equal(5, Application.loadedLevel);
    }

    [Fact]
    public void Level1_a_headshot_on_the_dog_clears_and_saves_level_1_and_no_time_over_follows()
    {
        // The checks fall at 1 s and 5 s after play. The last falls at 46 s, past the 45 s clock
        // of the time-out test below, so the clear must also have stopped that clock.
        var level = Lay<SendMessagetoenemy>("press:playbuttonrelease", "head:dog", "wait:1");
        Assert.False(level.dog.GetComponent<AudioSource>().enabled);
        Scene.Play("wait:4");
        Assert.Equal("HeadShot", level.appendixsuccLb.text);
        Assert.True(level.levelClear.activeSelf);
        Assert.True(level.uiroot.activeSelf);
        Assert.False(level.dog.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel"));
        Scene.Play("wait:41");
        Assert.False(level.levelFail.activeSelf);
    }

    [Fact]
    public void Level1_the_second_body_shot_fails()
    {
        // A first body shot only shows a hint and turns on the dog's sound. The second fails the
        // level, and nothing is saved.
        var level = Lay<SendMessagetoenemy>("press:playbuttonrelease", "body:dog", "wait:0.1");
        Assert.Equal("Take headshot!", level.headshottext.text);
        Assert.True(level.dog.GetComponent<AudioSource>().enabled);
        Assert.False(level.levelFail.activeSelf);
        Scene.Play("body:dog");
        Assert.Equal("BodyShot", level.appendixfailLB.text);
        Assert.True(level.levelFail.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void Level1_the_clock_fails_the_mission_after_45_seconds()
    {
        // The fail screen must appear between 44 and 46 seconds, and the rifle must be disabled
        // with it.
        var level = Lay<SendMessagetoenemy>("press:playbuttonrelease", "wait:44");
        Assert.False(level.levelFail.activeSelf);
        Scene.Play("wait:2");
        Assert.True(level.levelFail.activeSelf);
        Assert.False(Rifle.enabled);
    }

    [Fact]
    public void Level2_all_headshots_clear_and_save_level_2()
    {
        var level = Lay<ManageLevel2>("press:playbuttonrelease", "head:SitTerror", "head:SleepTerror", "wait:4");
        Assert.Equal("Excellent!\n Good job", level.appendixsuccess.text);
        Assert.Equal("2", level.headshotcountLB.text);
        Assert.True(level.levelClear.activeSelf);
        Assert.False(level.levelFail.activeSelf);
        Assert.True(level.uiroot.activeSelf);
        // Assert.False on the desk passes once it has been destroyed.
        Assert.False(level.desk);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void Level2_a_body_shot_misses_the_clear()
    {
        // The fail text and the counts are already set at 1 s, but the fail panel is expected only
        // by 4 s.
        var level = Lay<ManageLevel2>("press:playbuttonrelease", "head:SitTerror", "body:SleepTerror", "wait:1");
        Assert.Equal("Head Shots Missed", level.appendixfail.text);
        Assert.Equal("1", level.headshotcountLBfail.text);
        Assert.Equal("1", level.bodyshotcountLBfail.text);
        Assert.False(level.levelFail.activeSelf);
        Scene.Play("wait:3");
        Assert.True(level.levelFail.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void Level2_the_clock_starts_with_the_full_alarm_and_ends_in_time_over()
    {
        // The time-over fail must come between 39 and 41 seconds after play.
        var level = Lay<ManageLevel2>("press:playbuttonrelease", "wait:39");
        Assert.False(level.levelFail.activeSelf);
        Scene.Play("wait:2");
        Assert.Equal("Time Over", level.appendixfail.text);
        Assert.True(level.levelFail.activeSelf);
    }

    [Fact]
    public void Level2_the_first_shot_or_a_full_alarm_sets_the_enemies_moving()
    {
        // With no shot fired, the sleeper must still be on path type 0 at 9.5 s and on the
        // mission-start path by 10.7 s. In the second run a head shot must start it within 2 s
        // instead.
        var level = Lay<ManageLevel2>("press:playbuttonrelease", "wait:9.5");
        var sleeper = level.sleepTerror.GetComponent<TerrorBehaviour>();
        Assert.Equal(0, sleeper.getcurPathtype());
        Scene.Play("wait:1.2");
        Assert.Equal((int)PathType.Missionstart_path, sleeper.getcurPathtype());

        level = Lay<ManageLevel2>("press:playbuttonrelease", "head:SitTerror", "wait:2");
        Assert.Equal((int)PathType.Missionstart_path, level.sleepTerror.GetComponent<TerrorBehaviour>().getcurPathtype());
    }

    [Fact]
    public void Level3_a_mixed_clear_congratulates_and_saves_level_3()
    {
        // One body shot among the head shots still clears level 3, with a different text.
        var level = Lay<ManageLevel3>("press:playbuttonrelease", "head:SitTerror", "body:SleepTerror", "head:NewSoldier", "wait:4");
        Assert.Equal("Congratulations!\n Good job", level.appendixsuccess.text);
        Assert.True(level.levelClear.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void Level4_a_full_alarm_before_the_first_shot_kills_the_hostages()
    {
        // With no shot fired, the hostages must die between 9.5 and 10.5 seconds.
        var level = Lay<ManageLevel45>("press:playbuttonrelease", "wait:9.5");
        Assert.False(level.levelFail.activeSelf);
        Scene.Play("wait:1");
        Assert.Equal("Civilain have died", level.appendixfail.text);
        Assert.True(level.levelFail.activeSelf);
    }

    [Fact]
    public void Level4_a_dead_hostage_fails_and_a_clear_saves_level_4()
    {
        var level = Lay<ManageLevel45>("press:playbuttonrelease", "head:people");
        Assert.Equal("Civilain have died", level.appendixfail.text);
        Assert.True(level.peoples.All(p => p.GetComponent<Animation>().IsPlaying("LieDown")));

        // The save from this run is deleted afterwards, so the 4 asserted after the next run shows
        // that the mixed clear saves as well.
        level = Lay<ManageLevel45>("press:playbuttonrelease", "head:SitTerror", "head:SleepTerror", "head:NewSoldier", "head:TalkingTerror", "wait:4");
        Assert.Equal("Excellent!\n Good job", level.appendixsuccess.text);
        Assert.Equal(4, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal(4, MainGameInfo.maxLevelIndex);
        File.Delete("PlayerPrefs.txt");

        level = Lay<ManageLevel45>("press:playbuttonrelease", "head:SitTerror", "head:SleepTerror", "body:NewSoldier", "head:TalkingTerror", "wait:4");
        Assert.Equal("Congratulation!\nGood job", level.appendixsuccess.text);
        Assert.True(level.levelClear.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void Level4_the_telescope_toggles_the_thermal_view_and_zooms_the_gun_once()
    {
        Lay<ManageLevel45>("press:playbuttonrelease", "press:ontelescope");
        // The first press turns on the thermal camera and zooms the rifle to a 20-degree view. The
        // second press turns the thermal view off but leaves the zoom on.
        Assert.True(Camera.main.GetComponent<UltraRedRayCamera>().enabled);
        Assert.True(Rifle.Zooming);
        Assert.Equal(20f, Camera.main.fieldOfView);
        Scene.Play("press:ontelescope");
        Assert.False(Camera.main.GetComponent<UltraRedRayCamera>().enabled);
        Assert.True(Rifle.Zooming);
    }

    [Fact]
    public void Level5_the_countdown_starts_the_mission_by_itself()
    {
        // No play button is pressed. At 3.5 s the label reads 6 seconds, and 6 s later (9.5 s in
        // all) the player must be active.
        var level = Lay<ManageLevel5>("wait:3.5");
        Assert.Equal("Mission starts in 6 seconds...", level.sincelevelload.text);
        Assert.False(level.player.activeSelf);
        Scene.Play("wait:6");
        Assert.True(level.player.activeSelf);
    }

    [Fact]
    public void Level5_a_clear_saves_level_5_and_the_clock_destroys_the_truck()
    {
        // The 10-second wait lets the countdown start the mission, then five head shots clear it.
        // The save is deleted afterwards so the mixed clear that follows is checked on its own.
        var level = Lay<ManageLevel5>("wait:10", "head:SitTerrorTruck", "head:SleepTerrorTruck", "head:NewSoldier", "head:SitTerror2", "head:SitTerror3", "wait:4");
        Assert.Equal("Excellent!\n Good job", level.appendixsuccess.text);
        Assert.Equal(5, PlayerPrefs.GetInt("MaxLevel"));
        Assert.Equal(5, MainGameInfo.maxLevelIndex);
        File.Delete("PlayerPrefs.txt");

        level = Lay<ManageLevel5>("wait:10", "head:SitTerrorTruck", "head:SleepTerrorTruck", "body:NewSoldier", "head:SitTerror2", "head:SitTerror3", "wait:4");
        Assert.Equal("Congratulation!\nGood job", level.appendixsuccess.text);
        Assert.True(level.levelClear.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("MaxLevel"));

        // With no shots fired, the truck must be destroyed by 52 s.
        level = Lay<ManageLevel5>("wait:52");
        Assert.Equal("Truck Destroyed!", level.appendixfail.text);
        Assert.True(level.levelFail.activeSelf);
    }

    [Fact]
    public void Level6_all_headshots_save_level_6()
    {
        // As in level 5, the mission starts by waiting out the countdown.
        var level = Lay<ManageLevel6>("wait:10", "head:UPTerror", "head:UPTerror1", "head:UPTerror2", "head:UPTerror3", "wait:4");
        Assert.Equal("Excellent!\n Good job", level.missionsuccmessage.text);
        Assert.True(level.levelClear.activeSelf);
        Assert.False(level.helicopter.activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void Level6_a_body_shot_fails()
    {
        var level = Lay<ManageLevel6>("wait:10", "head:UPTerror", "body:UPTerror1", "head:UPTerror2", "head:UPTerror3", "wait:4");
        Assert.Equal("Head shots missed.", level.missionfailmessage.text);
        Assert.True(level.levelFail.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("MaxLevel"));
    }

    [Fact]
    public void Level6_a_destroyed_helicopter_fails()
    {
        var level = Lay<ManageLevel6>("wait:10");
        // Three hits of 40, 120 in all, must bring the helicopter down and fail the level at once.
        for (int i = 0; i < 3; i++) level.helicopter.SendMessage("OnDamage", 40f);
        Assert.Equal("Helicopter has been destroyed.", level.missionfailmessage.text);
        Assert.True(level.levelFail.activeSelf);
        Assert.True(MainGameInfo.heliDestroyed);
    }

    [Fact]
    public void Level7_all_headshots_clear()
    {
        // The headshot count must reach 5, one for each soldier, and the fighter must be hidden on
        // the clear.
        var level = Lay<ManageLevel7>("wait:10", "head:Soldier", "head:Soldier1", "head:Soldier2", "head:Soldier3", "head:Soldier4", "wait:1");
        Assert.Equal("Excellent! \n Good job", level.missccmessage.text);
        Assert.Equal(5, level.headshotcount);
        Assert.True(level.levelClear.activeSelf);
        Assert.False(level.fly.activeSelf);
    }

    [Fact]
    public void Level7_the_soldiers_missiles_bring_the_fighter_down()
    {
        var level = Lay<ManageLevel7>("wait:10");
        // A homing enemy missile prefab is built here, because the level's soldiers are to fire it
        // at the fighter.
        GameObject missile = EngineHost.Prefab("missile");
        missile.AddComponent<Rigidbody>();
        var mover = missile.AddComponent<MoverMissile>();
        mover.currentMissile = MoverMissile.MissileInfo.Enemy;
        mover.Seeker = true;
        mover.Noise = Vector3.zero;
        mover.particle = new GameObject("trail").transform;
        mover.particle.parent = missile.transform;
        // Every soldier in the scene gets the new missile, and its shot position is turned to face
        // the fighter.
        foreach (var soldier in EngineHost.Objects.Select(g => g.GetComponent<SoldierBehaviour>()).Where(s => s != null))
        {
            soldier.groundToAirMissile = missile;
            soldier.shotPos.transform.LookAt(level.fly.transform.position);
        }
        Scene.Play("wait:10");
        // Ten seconds of these missiles must destroy the fighter and fail the level.
        Assert.Equal("Your F 16 has been destroyed.", level.missfailmessage.text);
        Assert.True(level.levelFail.activeSelf);
    }

    [Fact]
    public void Pause_stops_time_and_hides_the_gun_until_resume_brings_back_what_was_up()
    {
        foreach (string manager in Scene.Managers)
        {
            var level = Scene.Lay(manager);
            Scene.Play("press:playbuttonrelease");
            // Read through Get because the field may be private. It is null for a manager that has
            // no such field, and then the hand checks below are skipped.
            var hand = (UISprite)Get(level, "handpic");
            float time = Time.time;
            Scene.Play("press:pausebuttonreleased");
            Scene.Play("wait:3");
            // Time.time must not move during 3 seconds of pause.
            Assert.Equal(time, Time.time);
            Assert.False(Rifle.gameObject.activeSelf);
            Assert.False(Scene.Player.GetComponent<TouchController>().enabled);
            // Each manager must have a pausepanel field; without it the cast gives null and
            // activeSelf throws.
            Assert.True(((GameObject)Get(level, "pausepanel")).activeSelf);
            Scene.Play("press:resumebuttonreleased");
            Scene.Play("wait:1");
            Assert.True(Time.time > time, manager);
            Assert.True(Rifle.gameObject.activeSelf);
            Assert.True(Scene.Player.GetComponent<TouchController>().enabled);
            if (hand == null) continue;
            Assert.True(hand.gameObject.activeSelf, manager);
            // The hand is hidden before the second pause. Resume must keep it hidden, so it brings
            // back only what was shown before the pause.
            hand.gameObject.SetActive(false);
            Scene.Play("press:pausebuttonreleased");
            Scene.Play("press:resumebuttonreleased");
            Assert.False(hand.gameObject.activeSelf, manager);
        }
    }

    [Fact]
    public void Home_replay_and_next_buttons_load_their_scenes_and_unfreeze_a_pause()
    {
        foreach (string manager in Scene.Managers)
        {
            // Set on every pass, because the next button below advances the level.
            MainGameInfo.currentLevel = GameLevel.SecondStage;
            Scene.Lay(manager);
            Scene.Play("press:pausebuttonreleased");
            Scene.Play("press:homebuttonreleased");
            // Home must load scene 1 and set the time scale back to 1 even though the game was
            // paused.
            Assert.Equal(1, Application.loadedLevel);
            Assert.Equal(1f, Time.timeScale);
            Scene.Play("press:pausebuttonreleased");
            Scene.Play("press:replybuttonreleased");
            Assert.Equal(2, Application.loadedLevel);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameLevel.SecondStage, MainGameInfo.currentLevel);
            Scene.Play("press:nextbuttonreleased");
            Assert.Equal(2, Application.loadedLevel);
            // Next must advance SecondStage to ThirdStage. ManageLevel7 instead goes back to
            // FirstStage, while the loaded scene stays 2.
            Assert.Equal(manager == "ManageLevel7" ? GameLevel.FirstStage : GameLevel.ThirdStage, MainGameInfo.currentLevel);
            Assert.False(AudioListener.pause);
        }
    }
}
