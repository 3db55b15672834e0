// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, plus
// Engine, the frame step that a host program drives in place of Unity's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only the object's own components are copied, each by a shallow MemberwiseClone.
            // Child objects are not copied, and fields that pointed into the original still point
            // there. Unity clones the whole hierarchy and redirects such references to the copy.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            foreach (Component c in original.components)
                if (!(c is Transform)) copy.Attach((Component)c.MemberwiseCloneComponent());
            copy.SetActive(original.activeSelf);
            return copy;
        }

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Engine.pendingDestroy.Add(obj); }
        /// <summary>
        /// Does nothing in this stub. Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        internal object MemberwiseCloneComponent() { return MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        // Unity finds these messages by name, private ones too.
        internal void Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            if (!routine.MoveNext()) { done = true; return; }
            frame = Engine.frameCount;
            // Any yielded value other than WaitForSeconds, a Coroutine included, resumes on the
            // next frame here. Unity waits for a yielded Coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds w ? Engine.time + w.seconds : 0;
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = Attach(new Transform());
        }

        // The host's prefab: a template kept out of the scene, used only through Instantiate.
        public GameObject AsPrefab()
        {
            Engine.objects.Remove(this);
            foreach (Component c in components) { Engine.behaviours.Remove(c as MonoBehaviour); Engine.colliders.Remove(c as Collider2D); }
            return this;
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent, and Awake for a newly
        /// active object waits for the next Frame. Unity runs these at once on activation.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() { return Attach(new T()); }

        // The host's way to put a component built elsewhere (a RectTransform, say) on this object.
        public T Attach<T>(T c) where T : Component
        {
            if (c is Transform t && transform != null) { components.Remove(transform); transform = t; }
            c.gameObject = this;
            c.destroyed = false;
            components.Add(c);
            if (c is MonoBehaviour mb) { Engine.behaviours.Add(mb); mb.awoken = mb.started = false; if (!Engine.loading) Engine.Awaken(); }
            if (c is Collider2D col) Engine.colliders.Add(col);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        // Unity's SendMessage: every behaviour of the object that has the method receives it.
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) mb.Send(methodName, value);
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            // Only the parent's position is added here, with its rotation and scale ignored. Unity
            // applies both.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent = newParent;
            position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z;
        /// <summary>
        /// All fields are zero and there is no w here. Unity's identity has w = 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180.0 / Math.PI);
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)Engine.time; } }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, LinuxPlayer }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        // Set by the host (or a test) to the device the player runs on.
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static void OpenURL(string url) { Console.WriteLine("[Application] open " + url); }
        public static void Quit() { Console.WriteLine("[Application] quit"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[Log] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
    }

    // Kept in a file (one "key<TAB>type<TAB>value" a line); the host or a test sets its place.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t', 3);
                        if (p.Length < 3) continue;
                        values[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                            : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                    }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace('\n', ' ')));
        }

        /// <summary>
        /// Values that were set but not saved are dropped here. Unity also writes PlayerPrefs to
        /// disk when the application quits.
        /// </summary>
        internal static void Reset() { values = null; }
    }

    // Remote Settings read from the settings file that ships beside the game (key=value lines).
    public static class RemoteSettings
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "RemoteSettings.txt");
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static Dictionary<string, string> values;

        static string Get(string key)
        {
            if (values == null)
                values = File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Split('=', 2)[0].Trim(), l => l.Split('=', 2)[1].Trim());
            return values.TryGetValue(key, out string v) ? v : "";
        }

        public static int GetInt(string key) { int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v); return v; }
        public static float GetFloat(string key) { float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v); return v; }
        public static string GetString(string key) { return Get(key); }
        // Fetches the settings anew (reads the file again) and raises Updated.
        public static void ForceUpdate() { values = null; if (Updated != null) Updated(); }
        internal static void Reset() { values = null; Updated = null; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class ScriptableObject : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying is never cleared in this stub. In Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Renderer : Component { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// The position changes at once here. Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
    }

    // A circle trigger around its object's position.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspectorAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }

    // The host's player loop: it loads a scene, then runs frames with a fixed deltaTime.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider2D> colliders = new List<Collider2D>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static bool loading;
        internal static double time;
        internal static int frameCount;

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // Builds a scene: fields are wired first, Awake runs once everything is there.
        public static void Load(Action build)
        {
            loading = true;
            build();
            loading = false;
            Awaken();
        }

        internal static void Awaken()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) { b.awoken = true; b.Send("Awake"); }
        }

        public static void Frame(float deltaTime = 0.02f)
        {
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Awaken();
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.started && b.awoken && Live(b)) { b.started = true; b.Send("Start"); }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && Live(b)) b.Send("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.frame < frameCount && time >= c.resumeAt - 1e-6) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            Triggers();
            foreach (Object o in pendingDestroy.ToList()) Remove(o);
            pendingDestroy.Clear();
        }

        static void Triggers()
        {
            // Unity's physics step runs before Update, so what is destroyed in this frame meets nothing.
            List<Collider2D> live = colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && !Dying(c.transform)).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Vector3 a = live[i].transform.position, b = live[j].transform.position;
                    float dx = a.x - b.x, dy = a.y - b.y, r = live[i].radius + live[j].radius;
                    // Triggers here are circles tested by distance alone, and no OnTriggerExit2D
                    // is sent when a pair separates. Unity sends that message and also needs a
                    // Rigidbody2D on one of the two.
                    if (dx * dx + dy * dy >= r * r) continue;
                    var pair = (live[i], live[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) Notify("OnTriggerEnter2D", pair.Item1, pair.Item2);
                    Notify("OnTriggerStay2D", pair.Item1, pair.Item2);
                }
            touching = now;
        }

        static bool Dying(Transform t) { return t != null && (pendingDestroy.Contains(t.gameObject) || Dying(t.parent)); }

        static void Notify(string message, Collider2D a, Collider2D b)
        {
            foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (Live(mb)) mb.Send(message, b);
            foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (Live(mb)) mb.Send(message, a);
        }

        static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Component c in go.components) Remove(c);
                foreach (GameObject child in objects.Where(x => ReferenceEquals(x.transform.parent, go.transform)).ToList()) Remove(child);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.awoken && !mb.destroyed) mb.Send("OnDestroy"); behaviours.Remove(mb); }
                if (c is Collider2D col) colliders.Remove(col);
            }
            o.destroyed = true;
        }

        // Ends the running game: every object is gone and the stand-ins start afresh.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Remove(go);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); pendingDestroy.Clear(); touching.Clear();
            time = 0; frameCount = 0;
            PlayerPrefs.Reset();
            RemoteSettings.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            global::AppLovin.Reset();
            Facebook.Unity.FB.Reset();
            CnControls.CnInputManager.Reset();
            UnityEngine.Purchasing.UnityPurchasing.Reset();
        }
    }
}
