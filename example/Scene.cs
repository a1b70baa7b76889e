// Does the engine's part for one script: lays out the scene that the script needs, as the engine would
// load it, and turns a player's steps into frames, button presses and taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
    public static readonly string[] Managers =
        { "SendMessagetoenemy", "ManageLevel2", "ManageLevel3", "ManageLevel45", "ManageLevel5", "ManageLevel6", "ManageLevel7" };
    public static readonly string[] Splashes = { "splashstartbehaviour", "SplashBehaviour", "SplashBehaviourlv2", "splashbehavior3",
        "splashBehaviour4", "splashBehaviour5", "splashbehviour6", "splashbehviour7", "splashbehviour8" };

    static readonly Type[] Terror = { typeof(TerrorBehaviour), typeof(CharacterController), typeof(Status) };
    static readonly Type[] Fighter = { typeof(FighterBehaviour) };

    // The cast: which scripts' fields hold whom, under the name their DeadResult reads (plus the field's
    // digit), carrying what. An array field gets two.
    static readonly (string scripts, string fields, string name, Type[] parts)[] Cast =
    {
        ("SendMessagetoenemy", "dog", "dog", new[] { typeof(ShepheredBehaviour), typeof(Status) }),
        ("ManageLevel2 ManageLevel3 ManageLevel45", "sitTerror", "SitTerror", Terror),
        ("ManageLevel2 ManageLevel3 ManageLevel45", "sleepTerror", "SleepTerror", Terror),
        ("ManageLevel3 ManageLevel45 ManageLevel5", "newsoldier", "NewSoldier", Terror),
        ("ManageLevel45", "talkingterror", "TalkingTerror", Terror),
        ("ManageLevel45", "peoples", "people", new[] { typeof(peopleBehaviour), typeof(Status) }),
        ("ManageLevel5", "sitTerror", "SitTerrorTruck", Terror),
        ("ManageLevel5", "sleepTerror", "SleepTerrorTruck", Terror),
        ("ManageLevel5", "sitTerror2 sitTerror3", "SitTerror", Terror),
        ("ManageLevel6", "upterror upterror1 upterror2 upterror3", "UPTerror", new[] { typeof(upTerrorBehaviour), typeof(Status) }),
        ("ManageLevel6", "helicopter", "helicopter", Fighter),
        ("ManageLevel7", "soldier soldier1 soldier2 soldier3 soldier4", "Soldier", new[] { typeof(SoldierBehaviour) }),
        ("ManageLevel7", "fly", "F16_Fighter", Fighter),
    };

    // What a blank object carries when its name says more than its type: the exhibit camera is the main
    // camera until play, the UI root holds the UI camera that ManageLevel6's pause turns on, the action
    // camera is the kill camera, and a fighter's smoke is the particle system it sizes.
    static readonly Dictionary<string, Type[]> Parts = new Dictionary<string, Type[]>
    {
        ["exhibitoncamera"] = new[] { typeof(Camera) },
        ["uiroot"] = new[] { typeof(Camera) },
        ["actioncamera"] = new[] { typeof(Camera), typeof(AS_ActionCamera) },
        ["smoke"] = new[] { typeof(ParticleSystem) },
    };

    static readonly string[] StartOff = { "levelClear", "levelFail", "uiroot", "pausepanel", "uianchor", "pausebutton", "backmusic" };

    // ShepheredBehaviour keeps its animal at this height, so the scene stands on it.
    const float Ground = 52.8145f;

    public static MonoBehaviour Script { get; private set; }
    public static GameObject Player { get; private set; }

    /// <summary>Lays out the named script's scene and runs its first frame; null for an unknown script.</summary>
    public static MonoBehaviour Lay(string script)
    {
        if (!Managers.Concat(Splashes).Contains(script)) return null;
        Type type = typeof(Status).Assembly.GetType(script);
        EngineHost.Reset();
        var gameManager = new GameObject("GameManager");
        gameManager.AddComponent<AudioSource>();
        Player = LayPlayer();
        var known = new Dictionary<string, GameObject>
        {
            ["maincamera"] = Player.GetComponentInChildren<Camera>().gameObject, ["gameManager"] = gameManager,
            ["target"] = Player, ["player"] = Player, ["playertransform"] = Player, ["touchcontroller"] = Player,
        };
        var fields = Cast.Where(r => r.scripts.Split(' ').Contains(script))
            .SelectMany(r => r.fields.Split(' ').Select(f => (field: f, name: r.name + new string(f.Where(char.IsDigit).ToArray()), r.parts)))
            .ToList();
        var cast = new List<(GameObject character, Type[] parts)>();
        foreach (var (field, name, parts) in fields)
            cast.AddRange(Enumerable.Range(0, type.GetField(field).FieldType.IsArray ? 2 : 1).Select(_ => (Character(name, parts), parts)));
        for (int i = 0; i < cast.Count; i++)
            cast[i].character.transform.position += new Vector3((i - (cast.Count - 1) / 2f) * 4, 0, 20);

        Script = (MonoBehaviour)gameManager.AddComponent(type);
        int next = 0;
        foreach (var (field, _, _) in fields)
        {
            FieldInfo f = type.GetField(field);
            f.SetValue(Script, f.FieldType.IsArray ? new[] { cast[next++].character, cast[next++].character } : (object)cast[next++].character);
        }
        Fill(Script, known);
        foreach (var (character, parts) in cast)
            foreach (Type part in parts)
                Fill(character.GetComponent(part), known);
        Player.GetComponentInChildren<AP_BulletFollowPreset>().ActionCam =
            EngineHost.Objects.Select(g => g.GetComponent<AS_ActionCamera>()).FirstOrDefault(c => c != null);
        foreach (string off in StartOff)
            if (type.GetField(off)?.GetValue(Script) is GameObject g) g.SetActive(false);
        Player.SetActive(false);
        EngineHost.Frame();
        return Script;
    }

    static GameObject LayPlayer()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, Ground, 0);
        foreach (Type t in new[] { typeof(GunHanddle), typeof(TouchController), typeof(FPSInputController), typeof(MouseLook) })
            player.AddComponent(t);
        var view = new GameObject("maincamera") { tag = "MainCamera" };
        view.transform.parent = player.transform;
        view.transform.localPosition = new Vector3(0, 1.6f, 0);
        view.AddComponent<Camera>();
        view.AddComponent<UltraRedRayCamera>().enabled = false;
        var gun = new GameObject("Gun");
        gun.transform.parent = view.transform;
        GameObject bullet = EngineHost.Prefab("Bullet");
        bullet.AddComponent<AS_Bullet>();
        gun.AddComponent<Gun>().Bullet = bullet;
        gun.AddComponent<AP_BulletFollowPreset>();
        return player;
    }

    // A character of the cast with its parts, an animation and a voice; all but aircraft have a head and
    // a body hit zone.
    static GameObject Character(string name, Type[] parts)
    {
        var character = new GameObject(name);
        character.transform.position = new Vector3(0, parts == Fighter ? Ground + 30 : Ground, 0);
        foreach (Type t in parts.Concat(new[] { typeof(Animation), typeof(AudioSource) }))
            character.AddComponent(t);
        if (parts != Fighter)
        {
            Zone<Hit_Head>(character, 1.7f, 0.15f);
            Zone<Hit_Body>(character, 1.1f, 0.3f);
        }
        return character;
    }

    static void Zone<T>(GameObject character, float height, float radius) where T : AS_BulletHiter
    {
        var zone = new GameObject(typeof(T).Name);
        zone.transform.parent = character.transform;
        zone.transform.localPosition = new Vector3(0, height, 0);
        zone.AddComponent<Collider>().radius = radius;
        zone.AddComponent<T>().RootObject = character;
    }

    // Each empty public field that asks for an object gets one, named after the field, at its owner.
    static void Fill(Component owner, Dictionary<string, GameObject> known)
    {
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = f.GetValue(owner);
            if (value is Object o ? o : value != null) continue;
            object made = Make(f.Name, f.FieldType, owner.transform.position, known);
            if (made != null) f.SetValue(owner, made);
        }
    }

    static object Make(string name, Type type, Vector3 at, Dictionary<string, GameObject> known)
    {
        if (type.IsArray)
        {
            object one = Make(name, type.GetElementType(), at, known);
            if (one == null) return null;
            Array array = Array.CreateInstance(type.GetElementType(), 1);
            array.SetValue(one, 0);
            return array;
        }
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
        if (!known.TryGetValue(name, out GameObject made))
        {
            made = new GameObject(name) { tag = name == "exhibitoncamera" ? "MainCamera" : "Untagged" };
            made.transform.position = at;
            foreach (Type part in Parts.TryGetValue(name, out Type[] parts) ? parts : Type.EmptyTypes)
                made.AddComponent(part);
            if (name == "uiroot") made.GetComponent<Camera>().enabled = false;
            if (type != typeof(GameObject) && !made.GetComponent(type)) made.AddComponent(type);
        }
        return type == typeof(GameObject) ? made : (object)made.GetComponent(type);
    }

    /// <summary>Plays one step: wait:S, press:NAME, head:NAME or body:NAME. False for an unknown step.</summary>
    public static bool Play(string step)
    {
        string[] parts = step.Split(':', 2);
        string what = parts.Length == 2 ? parts[1] : "";
        switch (parts[0])
        {
            case "wait":
                if (!float.TryParse(what, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return false;
                EngineHost.Run(seconds);
                return true;
            case "press":
                GameObject gameManager = GameObject.Find("GameManager");
                if (gameManager) gameManager.SendMessage(what);
                return true;
            case "head":
                Shoot(what, typeof(Hit_Head));
                return true;
            case "body":
                Shoot(what, typeof(Hit_Body));
                return true;
        }
        return false;
    }

    // Turns the view onto that zone of the named object, taps once, and runs frames until the bullet is gone.
    static void Shoot(string name, Type zoneType)
    {
        GameObject target = GameObject.Find(name);
        AS_BulletHiter zone = target ? target.GetComponentsInChildren<AS_BulletHiter>().FirstOrDefault(z => z.GetType() == zoneType) : null;
        Camera view = Camera.main;
        if (!zone || !view)
        {
            Debug.Log("Nothing to shoot at: " + name);
            return;
        }
        view.transform.rotation = Quaternion.LookRotation(zone.transform.position - view.transform.position);
        Input.Tap();
        EngineHost.Frame();
        for (int i = 0; i < 2500 && EngineHost.Objects.Any(g => g.activeInHierarchy && g.GetComponent<AS_Bullet>()); i++)
            EngineHost.Frame();
    }
}
