// The player's kill camera, status and look, the image effects and the ad listener (jobs 18 to 20, 24, 25).
using System;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void Kill_camera_follows_the_bullet_in_slow_motion_turns_to_the_target_then_gives_control_back()
    {
        // The enemies are aimed at through their Hit_Head child, so each shot below goes at a
        // head.
        var level = Lay<ManageLevel45>("press:playbuttonrelease");
        var cam = level.actioncamera.GetComponent<AS_ActionCamera>();
        GameObject head = level.sitTerror.GetComponentInChildren<Hit_Head>().gameObject;
        GameObject bullet = Fire(head.transform.position);
        // These checks run right after Fire, which has already run 0.06 s, and expect the kill
        // camera to be following the bullet with time at a tenth of normal speed.
        Assert.True(cam.InAction && cam.Follow);
        Assert.True(cam.GetComponent<Camera>().enabled);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Equal(bullet, cam.ObjectFollowing);
        // The dot product of the bullet's forward with the camera-to-bullet offset is the distance
        // along the flight line, so above 4 means the camera trails more than 4 units behind the
        // bullet.
        Assert.True(Vector3.Dot(bullet.transform.forward, bullet.transform.position - cam.transform.position) > 4);

        while (bullet) EngineHost.Frame();
        // A destroyed bullet tests false, and one more frame lets the camera switch from the
        // bullet to what it hit before the checks.
        EngineHost.Frame();
        Assert.True(cam.HitTarget);
        Assert.Equal(head, cam.ObjectLookAt);
        // Under one degree between the camera's forward and the line to the head means the camera
        // is looking straight at the target.
        Assert.True(Vector3.Angle(cam.transform.forward, head.transform.position - cam.transform.position) < 1);

        // Three seconds later every flag is off, the camera is disabled and time runs at normal
        // speed again.
        EngineHost.Run(3);
        Assert.False(cam.InAction || cam.HitTarget || cam.Detected || cam.Follow);
        Assert.False(cam.GetComponent<Camera>().enabled);
        Assert.Equal(1f, Time.timeScale);

        // Another kill turns the kill camera on again; a shot while it is on starts it over: at a third
        // enemy the close-up comes again, at the sky the camera goes off.
        bullet = Fire(level.sleepTerror.GetComponentInChildren<Hit_Head>().transform.position);
        while (bullet) EngineHost.Frame();
        // This shot is fired while the second kill's camera is still on, so the follow starts over
        // with HitTarget cleared and no length offset yet.
        bullet = Fire(level.newsoldier.GetComponentInChildren<Hit_Head>().transform.position);
        Assert.True(cam.Follow && !cam.HitTarget && cam.LengthOffset == 0);
        bool closeUp = false;
        // The close-up with LengthOffset at -4 lasts only some frames of the flight, so it is
        // collected with |= instead of being checked at the end.
        while (bullet)
        {
            closeUp |= cam.Follow && cam.ObjectFollowing == bullet && cam.LengthOffset == -4;
            EngineHost.Frame();
        }
        Assert.True(closeUp && cam.HitTarget);
        // A shot at the sky hits nothing, so the camera is off at once, before any frame, and it
        // stays off a second later with time back at normal speed.
        Fire(Camera.main.transform.position + new Vector3(0, 10, 1));
        Assert.False(cam.GetComponent<Camera>().enabled || cam.InAction || cam.HitTarget || cam.Detected);
        EngineHost.Run(1);
        Assert.False(cam.GetComponent<Camera>().enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    // Turns the view to the point, taps and returns the bullet once it flies.
    static GameObject Fire(Vector3 at)
    {
        Transform view = Camera.main.transform;
        view.rotation = Quaternion.LookRotation(at - view.position);
        Input.Tap();
        EngineHost.Run(0.06f);
        // Single throws unless exactly one active bullet exists, so each call also proves that the
        // earlier bullet is gone.
        return EngineHost.Objects.Single(g => g.activeInHierarchy && g.GetComponent<AS_Bullet>());
    }

    [Fact]
    public void Kill_camera_leaves_a_pause_that_came_during_slow_motion()
    {
        // The camera is built alone, without a level, so only the slow motion and the pause act on
        // Time.timeScale.
        var cam = new GameObject("actioncamera").AddComponent<AS_ActionCamera>();
        cam.SlowmotionNow(0.1f, 0.5f);
        EngineHost.Run(0.2f);
        // The pause comes 0.2 s into the slow motion, and after another second the scale must
        // still read 0, so the end of the slow motion does not overwrite it.
        Time.timeScale = 0;
        EngineHost.Run(1);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Status_bleeds_for_a_moment_and_knocks_the_view_while_time_is_left()
    {
        Transform view = MainCamera().transform;
        var status = new GameObject("player").AddComponent<FPSStatus>();
        status.blood = new GameObject("blood").AddComponent<GUITexture>();
        MainGameInfo.missiontime = 30;
        EngineHost.Frame();
        // On the first frame the blood texture is laid out as an 800 by 480 rect centred on its
        // anchor, starting at -400, -240.
        Assert.Equal(new Rect(-400, -240, 800, 480), status.blood.pixelInset);
        Vector3 looking = view.forward;
        // Disabling the blood first means that any later enabled state can only come from the
        // damage.
        status.blood.enabled = false;
        status.SendMessage("ApplyDamage", 10f);
        Assert.True(status.blood.enabled);
        // The damage knocks the view round by more than half a degree.
        Assert.True(Vector3.Angle(looking, view.forward) > 0.5f);
        // The blood is still shown 0.1 s after the hit and is gone by 0.3 s.
        EngineHost.Run(0.1f);
        Assert.True(status.blood.enabled);
        EngineHost.Run(0.2f);
        Assert.False(status.blood.enabled);

        // With missiontime at 1, set before the new status has its first frame, the same damage
        // shows no blood.
        MainGameInfo.missiontime = 1;
        var spent = new GameObject("spent").AddComponent<FPSStatus>();
        spent.blood = new GameObject("blood").AddComponent<GUITexture>();
        spent.blood.enabled = false;
        EngineHost.Frame();
        spent.SendMessage("ApplyDamage", 10f);
        Assert.False(spent.blood.enabled);
    }

    [Fact]
    public void Mouse_look_turns_by_each_axis_mode_with_the_pitch_held_in_range()
    {
        var look = new GameObject("player").AddComponent<MouseLook>();
        // With both axes held at 1 in the default mode, both yaw and pitch change.
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 1);
        EngineHost.Run(0.2f);
        Assert.Equal(150, look.transform.localEulerAngles.y, 1);
        // localEulerAngles gives a negative angle as 360 plus it, so 300 here is a pitch of -60
        // and 345 below is -15.
        Assert.Equal(300, look.transform.localEulerAngles.x, 1);

        look.axes = MouseLook.RotationAxes.MouseX;
        // The rotation is reset so that the 0.04 s run shows X mode alone: 30 degrees of yaw and
        // no pitch.
        look.transform.localRotation = Quaternion.identity;
        EngineHost.Run(0.04f);
        Assert.Equal(30, look.transform.localEulerAngles.y, 1);
        Assert.Equal(0, look.transform.localEulerAngles.x, 1);

        look.axes = MouseLook.RotationAxes.MouseY;
        // In Y mode with the axis at -1 the pitch moves, while the yaw stays at the 30 left from X
        // mode.
        Input.SetAxis("Mouse Y", -1);
        EngineHost.Run(0.06f);
        Assert.Equal(345, look.transform.localEulerAngles.x, 1);
        Assert.Equal(30, look.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void Image_effects_pass_each_frame_through_their_material()
    {
        GameObject view = MainCamera();
        var ramp = new Texture2D();
        var correction = view.AddComponent<ColorCorrectionEffect>();
        correction.shader = new Shader();
        correction.textureRamp = ramp;
        // The red-ray effect is given only a material, and the log check below shows it ran its
        // frame without throwing.
        view.AddComponent<UltraRedRayCamera>().mat = new Material(new Shader());
        EngineHost.Frame();
        // The colour correction hands its ramp texture to its material under _RampTex.
        Assert.Same(ramp, correction.material.GetTexture("_RampTex"));
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void Ad_listener_stays_single_logs_callbacks_while_debugging_and_falls_back_to_Chartboost()
    {
        var listener = new GameObject("ads").AddComponent<AdmobAdListener>();
        // Both listeners exist before the level load; after it the first survives and the second
        // is destroyed, since a destroyed object tests false.
        var second = new GameObject("ads").AddComponent<AdmobAdListener>();
        Application.LoadLevel(1);
        EngineHost.Frame();
        Assert.True(listener);
        Assert.False(second);

        Action[] plain = { AdmobAdAgent.OnReceiveAd, AdmobAdAgent.OnPresentScreen, AdmobAdAgent.OnDismissScreen,
            AdmobAdAgent.OnLeaveApplication, AdmobAdAgent.OnReceiveAdInterstitial, AdmobAdAgent.OnPresentScreenInterstitial,
            AdmobAdAgent.OnDismissScreenInterstitial, AdmobAdAgent.OnLeaveApplicationInterstitial, AdmobAdAgent.OnAdShown, AdmobAdAgent.OnAdHidden };
        // Ten plain callbacks and two failures, raised while debug is still on, give 12 Fired
        // lines, and of the failure logs exactly one line names the fallback.
        foreach (Action raise in plain) raise();
        AdmobAdAgent.OnFailedToReceiveAd("no fill");
        AdmobAdAgent.OnFailedToReceiveAdInterstitial("no fill");
        string[] lines = Log.ToString().Split('\n');
        Assert.Equal(12, lines.Count(l => l.Contains("Fired.")));
        Assert.Single(lines, l => l.Contains("Chartboost"));

        listener.debug = false;
        AdmobAdAgent.OnAdShown();
        // The log is cumulative, so a count that stays at 12 proves the callback logged nothing
        // once debug was off.
        Assert.Equal(12, Log.ToString().Split('\n').Count(l => l.Contains("Fired.")));
    }
}
