// The small behaviours (job 23).
using UnityEngine;
using Xunit;

public class SmallBehaviourTests : GameTest
{
    /// <summary>
    /// Every thing gets an Animation before its behaviour is added, so behaviours that drive or
    /// stop one, like the dead dogs, find it.
    /// </summary>
    static T Make<T>(string name = "thing") where T : MonoBehaviour
    {
        var thing = new GameObject(name);
        thing.AddComponent<Animation>();
        return thing.AddComponent<T>();
    }

    [Fact]
    public void Truck_drives_until_near_its_target_spinning_its_wheels()
    {
        var truck = Make<TruchBehaviour>();
        truck.target = new GameObject("target") { transform = { position = new Vector3(0, 0, -20) } }.transform;
        truck.wheels = new[] { new GameObject("wheel") };
        EngineHost.Run(2);
        // After 2 s the truck is at z -10, moving 5 units a second toward the target at -20, and
        // its wheel has turned to 320, which is -40 degrees.
        Assert.Equal(-10, truck.transform.position.z, 0);
        Assert.Equal(320, truck.wheels[0].transform.localEulerAngles.x, 0);
        EngineHost.Run(3);
        float stop = truck.transform.position.z;
        // Three more seconds leave the truck stopped about 3 units short of the target, not on it.
        Assert.InRange(stop, -17.15f, -16.95f);
        // Moving the target further away does not restart the truck, so z stays where it stopped.
        truck.target.position = new Vector3(0, 0, -100);
        EngineHost.Run(1);
        Assert.Equal(stop, truck.transform.position.z);
    }

    [Fact]
    public void Helicopter_waypoints_turn_slowly()
    {
        var turning = Make<HelicopterWaypoints>();
        EngineHost.Run(1);
        // One second of turning gives 0.1 radians of yaw, which is read back here in degrees.
        Assert.Equal(0.1f * Mathf.Rad2Deg, turning.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void Dead_dogs_freeze_their_pose_after_their_time()
    {
        var dog = Make<DeadDog>();
        var dog2 = Make<deaddog2>();
        // DeadDog stops its animation between 0.9 and 1.1 s of run time, and deaddog2 between 2.9
        // and 3.1 s.
        EngineHost.Run(0.9f);
        Assert.True(dog.animation.enabled);
        EngineHost.Run(0.2f);
        Assert.False(dog.animation.enabled);
        EngineHost.Run(1.8f);
        Assert.True(dog2.animation.enabled);
        EngineHost.Run(0.2f);
        Assert.False(dog2.animation.enabled);
    }

    [Fact]
    public void Shown_text_is_cleared_a_second_later()
    {
        var text = new GameObject("text").AddComponent<GUIText>();
        text.gameObject.AddComponent<EreaseText>();
        // The text is set 0.5 s in; it is still there at 1.4 s and is empty by 1.6 s.
        EngineHost.Run(0.5f);
        text.text = "Headshot!";
        EngineHost.Run(0.9f);
        Assert.Equal("Headshot!", text.text);
        EngineHost.Run(0.2f);
        Assert.Equal("", text.text);
    }

    [Fact]
    public void Hand_hint_and_water_splash_remove_themselves()
    {
        var hand = Make<hidehandtouch>();
        var water = Make<waterparticletime>();
        // The splash is gone within 1.1 s, while the hand hint outlives it but is gone by 6.1 s.
        EngineHost.Run(1.1f);
        Assert.True(hand);
        Assert.False(water);
        EngineHost.Run(5);
        Assert.False(hand);
    }

    [Fact]
    public void Muzzle_flashes_are_hidden_whenever_the_gun_comes_on()
    {
        var holder = new GameObject("gun");
        // The holder is inactive while the flashes are set, so activating it triggers the hide,
        // and because new objects start active, false proves the gun turned them off.
        holder.SetActive(false);
        var gun = holder.AddComponent<DisableMuzzleflash>();
        gun.muzzleflash = new[] { new GameObject("flash"), new GameObject("flash") };
        holder.SetActive(true);
        Assert.All(gun.muzzleflash, f => Assert.False(f.activeSelf));
    }

    [Fact]
    public void Glass_logs_what_hit_it_and_a_ragdoll_looks_at_its_root()
    {
        var glass = Make<GlassBehaviour>();
        var stone = new GameObject("stone").AddComponent<Collider>();
        // The collision is delivered by message, and the log must name the stone that hit the
        // glass.
        glass.SendMessage("OnCollisionEnter", new Collision(stone));
        Assert.Contains("stone", Log.ToString());

        var body = new GameObject("body");
        var ragdoll = Make<AS_RagdollReplace>("limb");
        ragdoll.transform.parent = body.transform;
        // After a frame the limb looks at its parent body as its root.
        EngineHost.Frame();
        Assert.Equal(body, ragdoll.LootAtObject);
    }

    [Fact]
    public void Gui_scales_from_800_by_480()
    {
        // 1200 by 720 is 1.5 times 800 by 480, so the inset and offset scale by 1.5 and font size
        // 15 becomes 22, with 22.5 cut down.
        Screen.width = 1200;
        Screen.height = 720;
        var ui = new GameObject("ui");
        var picture = new GameObject("picture") { transform = { parent = ui.transform } }.AddComponent<GUITexture>();
        picture.pixelInset = new Rect(10, 20, 100, 50);
        var label = new GameObject("label") { transform = { parent = ui.transform } }.AddComponent<GUIText>();
        label.pixelOffset = new Vector2(10, 20);
        label.fontSize = 15;
        ui.AddComponent<GuiScale>();
        EngineHost.Frame();
        Assert.Equal(new Rect(15, 30, 150, 75), picture.pixelInset);
        Assert.Equal(new Vector2(15, 30), label.pixelOffset);
        Assert.Equal(22, label.fontSize);
    }
}
