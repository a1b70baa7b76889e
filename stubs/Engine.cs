// Stand-in for the Unity engine (UnityEngine): not the engine. Objects, components, the message and
// frame loop that runs scripts, coroutines, time, input, saved ints and level loads, done the plainest
// way, with only the members the scripts use. EngineHost is the one entry through which a host runs
// frames and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class HideInInspector : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool IsDestroyed => destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.IsDestroyed;
        /// <summary>A destroyed object tests false and equals null, as in the engine.</summary>
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Plain reference equality, so a destroyed object's Equals(null) is false here, while
        /// Unity's Equals follows == and gives true.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the bare name, while Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        /// <summary>Takes effect at the end of the frame in which the delay (game time) has passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) EngineHost.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target) =>
            ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.keepOnLoad = true;

        /// <summary>Clones the object with its components, children and field values; references inside the
        /// original point into the clone.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject g in copy.SelfAndDescendants())
                if (g.activeInHierarchy) g.OnActivated();
            return map[original] as Object;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Copies every instance field, private ones too, unless it is marked NonSerialized.
        /// Unity's Instantiate copies only serialized fields, so in the engine a private field
        /// without SerializeField keeps its default in the clone.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object inClone)) return inClone;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, keepOnLoad, asset;
        /// <summary>
        /// Any string is taken; in Unity, setting a tag not defined in the project throws.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            EngineHost.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        /// <summary>Turns the object on or off: Awake and OnEnable, or OnDisable, for each object whose
        /// activity in the hierarchy changes. Turning off stops its scripts' coroutines.</summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            var tree = SelfAndDescendants().ToList();
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (!before[i] && tree[i].activeInHierarchy) tree[i].OnActivated();
                else if (before[i] && !tree[i].activeInHierarchy) tree[i].OnDeactivated();
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform)
                foreach (GameObject g in child.gameObject.SelfAndDescendants()) yield return g;
        }

        internal void OnActivated()
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) mb.Activate();
        }

        internal void OnDeactivated()
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.enabled) EngineHost.Call(mb, "OnDisable");
                EngineHost.StopCoroutines(mb, null, true);
            }
        }

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>Adds a component; on an active object its Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        /// <summary>This object's and its children's components, inactive children included.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component =>
            SelfAndDescendants().SelectMany(g => g.components.OfType<T>()).ToArray();
        /// <summary>
        /// Can return a component on an inactive child, since it reads the list above; Unity's
        /// GetComponentInChildren without includeInactive looks only at active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>Calls the method of that name on each script of this object, passing the value where the
        /// method takes one. A method that can't take the value is skipped with an error line.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false, refused = false;
            if (activeInHierarchy)
                foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                    foreach (MethodInfo m in EngineHost.Methods(mb.GetType(), methodName))
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        bool fits = ps.Length == 0 || ps.Length == 1 &&
                            (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
                        if (!fits)
                        {
                            refused = true;
                            Debug.LogError($"{mb.GetType().Name}.{methodName} can't take {value ?? "null"}; skipped");
                            continue;
                        }
                        received = true;
                        EngineHost.Invoke(mb, m, ps.Length == 0 ? null : new[] { value });
                        break;
                    }
            if (!received && !refused && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) =>
            EngineHost.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        internal override bool IsDestroyed => destroyed || owner.destroyed;

        public bool CompareTag(string tag) => owner.tag == tag;
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => owner.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();
        public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            owner.SendMessage(methodName, value, options);

        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public GUIText guiText => GetComponent<GUIText>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        /// <summary>Turning a script on or off on an active object runs its OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && !IsDestroyed && gameObject.activeInHierarchy)
                    EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal void Activate()
        {
            if (!awoken) { awoken = true; EngineHost.Call(this, "Awake"); }
            if (enabled && !IsDestroyed) EngineHost.Call(this, "OnEnable");
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.Methods(GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        /// <summary>Stops the coroutines started by that name.</summary>
        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, methodName, false);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this, null, false);

        /// <summary>Calls the method after a delay of game time.</summary>
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, Time.time + time));
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal object wait;
        internal bool done;
        internal int frame, step;
        internal float until;
    }

    /// <summary>The host's side of the engine: runs frames, and clears the scene.</summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour mb, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static bool inFixedStep, levelLoading;
        static Coroutine running;
        static float fixedTime;
        static int frameCount, fixedSteps;

        /// <summary>The objects of the scene, children, inactive ones and prefabs included.</summary>
        public static List<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        /// <summary>A prefab: an object kept out of the scene, whose scripts never run, for Instantiate to clone.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true, keepOnLoad = true };

        /// <summary>Empties the scene and sets time, input, screen and audio back to their start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            inFixedStep = levelLoading = false;
            running = null;
            fixedTime = 0; frameCount = fixedSteps = 0;
            Time.Reset();
            Input.Reset();
            Application.loadedLevel = 0;
            AudioListener.volume = 1; AudioListener.pause = false;
            Screen.width = 800; Screen.height = 480;
            Random.seed = 0;
        }

        /// <summary>Runs frames of dt real seconds for that long.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Frame(dt);
        }

        /// <summary>One frame: Start, FixedUpdate steps, Update, coroutines, Invoke, OnGUI, image effects,
        /// then the end of the frame (WaitForEndOfFrame, Destroy, level load).</summary>
        public static void Frame(float dt = 0.02f)
        {
            frameCount++;
            Input.BeginFrame();
            Time.Advance(dt);
            RunStarts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                FixedStep();
            }
            ForEachLive("Update");
            Resume(c => c.wait is Coroutine child ? child.done
                : c.wait is WaitForSeconds ? c.frame < frameCount && Time.time >= c.until
                : !(c.wait is WaitForEndOfFrame || c.wait is WaitForFixedUpdate) && c.frame < frameCount);
            foreach (var inv in invokes.Where(i => Time.time >= i.due).ToList())
            {
                invokes.Remove(inv);
                if (inv.mb) Call(inv.mb, inv.method);
            }
            ForEachLive("OnGUI");
            foreach (Camera cam in objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).ToList())
                if (cam.enabled)
                    foreach (var mb in cam.gameObject.components.OfType<MonoBehaviour>().Where(Live).ToList())
                        Call(mb, "OnRenderImage", new RenderTexture(), new RenderTexture());
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var d in destroys.Where(d => Time.time >= d.due).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (levelLoading)
            {
                levelLoading = false;
                foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
                Time.timeSinceLevelLoad = 0;
            }
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in behaviours.ToList())
                    if (!mb.started && mb.awoken && mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = any = true;
                        Call(mb, "Start");
                    }
            }
        }

        static void FixedStep()
        {
            fixedSteps++;
            inFixedStep = true;
            ForEachLive("FixedUpdate");
            foreach (GameObject g in objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList())
                foreach (Rigidbody body in g.components.OfType<Rigidbody>())
                    g.transform.position += body.velocity * Time.fixedDeltaTime;
            Resume(c => c.wait is WaitForFixedUpdate && c.step < fixedSteps);
            inFixedStep = false;
        }

        static bool Live(MonoBehaviour mb) => mb.started && mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy;

        static void ForEachLive(string method)
        {
            foreach (var mb in behaviours.ToList())
                if (Live(mb)) Call(mb, method);
        }

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                methodCache[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls a script's method of that name, if it has one that takes these arguments.</summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == args.Length);
            if (m == null) return;
            object result = Invoke(mb, m, args.Length == 0 ? null : args);
            if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
        }

        /// <summary>A script's exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            Coroutine outer = running;
            running = c;
            try
            {
                if (!c.routine.MoveNext()) c.done = true;
                else
                {
                    c.wait = c.routine.Current;
                    c.frame = frameCount;
                    c.step = fixedSteps;
                    if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                }
            }
            catch (Exception e) { c.done = true; Debug.LogException(e); }
            finally { running = outer; }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && ready(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Stops the script's coroutines (those of that name, or all). A coroutine that stops its own
        /// kind goes on to its end unless it is stopped with its object.</summary>
        internal static void StopCoroutines(MonoBehaviour mb, string name, bool evenRunning)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)mb && (name == null || c.name == name) && (evenRunning || c != running)) c.done = true;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.SelfAndDescendants().ToList())
                {
                    foreach (Component c in g.components.ToList()) Remove(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else Remove((Component)obj);
        }

        static void Remove(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb, null, true);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }
    }

    public static class Time
    {
        static float frameDelta;
        /// <summary>
        /// Moves once per frame, so inside FixedUpdate it reads the frame's time, while Unity
        /// reports the fixed step's own time there.
        /// </summary>
        public static float time { get; private set; }
        /// <summary>Game seconds of this frame; inside FixedUpdate, the fixed step.</summary>
        public static float deltaTime => EngineHost.inFixedStep ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>0 freezes game time, and with it WaitForSeconds, Invoke and FixedUpdate.</summary>
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// Counts only the real seconds the host hands each frame, not the wall clock as in Unity,
        /// so it stands still between frames and runs repeat exactly.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float realDelta)
        {
            realtimeSinceStartup += realDelta;
            // No cap is put on a long frame, unlike Unity, which clamps deltaTime at
            // maximumDeltaTime; EngineHost.Run with a large dt gives game steps of that full size.
            frameDelta = realDelta * timeScale;
            time += frameDelta;
            timeSinceLevelLoad += frameDelta;
        }

        internal static void Reset()
        {
            time = frameDelta = timeSinceLevelLoad = realtimeSinceStartup = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>The scene's objects, but those kept with DontDestroyOnLoad, go at the end of this frame.</summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            EngineHost.levelLoading = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) =>
            Console.WriteLine($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool tapQueued, tapNow;

        /// <summary>
        /// An axis never set reads 0, while Unity throws ArgumentException for an axis name not set
        /// up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>A tap reads as mouse button 0, down for one frame.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && tapNow;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        /// <summary>Taps once; the next frame reads it.</summary>
        public static void Tap() => tapQueued = true;

        internal static void BeginFrame() { tapNow = tapQueued; tapQueued = false; }
        internal static void Reset() { axes.Clear(); tapQueued = tapNow = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here so the host can choose the size; in Unity Screen.width and height are
        /// read-only and follow the window.
        /// </summary>
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
    }

    /// <summary>Saved ints, in a small text file in the current folder, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Rewrites the whole file on every call, while Unity keeps the change in memory and writes
        /// it to disk on PlayerPrefs.Save or at quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllLines(FileName, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns nothing, while Unity's frees assets that nothing refers to and
        /// hands back an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
