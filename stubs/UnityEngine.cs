// Stand-in for the Unity engine (UnityEngine): objects, components, the lifecycle, a fixed-step clock
// and the value types that the game's scripts call. Not Unity: written from the scripts' calls only.
// The host runs frames with World.Step/World.Run and clears everything with World.Clear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    #region Objects
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && Dead(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        /// <summary>
        /// The rotation argument is ignored here; Unity applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position);
        /// <summary>Carried out at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object o) { if (o) World.destroyQueue.Add(o); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string method) => go.SendMessage(method);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb) World.Refresh(mb); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => World.StartCoroutine(this, (IEnumerator)World.Call(this, methodName), methodName);
        public void StopCoroutine(string methodName) { foreach (var c in World.coroutines.Where(c => c.owner == this && c.name == methodName)) c.done = true; }
        public void Invoke(string methodName, float time) => World.invokes.Add((this, methodName, Time.time + time));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            World.objects.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.go.activeInHierarchy);
        public void SetActive(bool value) { if (active == value) return; active = value; World.Refresh(this); }
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = Attach(type);
            if (c is MonoBehaviour mb) World.Refresh(mb);
            return c;
        }
        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) World.behaviours.Add(mb);
            return c;
        }
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.go.activeInHierarchy) return;
                foreach (var c in t.go.comps) if (c is T x && !c.destroyed) list.Add(x);
                foreach (var ch in t.children.ToArray()) Walk(ch);
            }
            Walk(transform);
            return list.ToArray();
        }
        /// <summary>
        /// This stub matches the whole name exactly, whereas Unity's Find also accepts a path with
        /// slashes, which never matches here.
        /// </summary>
        public static GameObject Find(string name) => World.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Scripts without the method are skipped silently here; Unity's default SendMessage logs
        /// an error when no component on the object receives the message.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var c in comps.OfType<MonoBehaviour>().ToArray())
                if (World.Find(c, methodName) != null) World.Call(c, methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        public Transform parent { get => _parent; set => SetParent(value); }
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        /// <summary>Translation only: the stand-in has no rotation or scale in its hierarchy.</summary>
        public Vector3 TransformPoint(Vector3 point) => position + point;
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            World.Refresh(go);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Every root object reports 0 here; Unity gives its place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A root object is left in place here; Unity reorders it among the scene's roots.
            if (_parent == null) return;
            var list = _parent.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        /// <summary>
        /// The loop runs over a copy, so children moved or destroyed during it are still visited;
        /// Unity's enumerator walks the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
    #endregion

    #region The world: lifecycle, clock, coroutines
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal bool done;
        internal float resumeAt;
        internal int resumeFrame;
    }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame: Start where due, Update, invokes, coroutines, then the frame's destroys.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (var mb in behaviours.ToArray())
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed) Send(mb, "Update");
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time + 1e-4f || !invokes.Remove(inv) || !inv.owner.go.activeInHierarchy) continue;
                Guard(() => Call(inv.owner, inv.method));
            }
            foreach (var co in coroutines.ToArray())
                if (!co.done && Time.frameCount >= co.resumeFrame && Time.time + 1e-4f >= co.resumeAt) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var o in destroyQueue.ToArray()) Kill(o);
            destroyQueue.Clear();
        }
        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Step(); }

        /// <summary>Empties the world and resets the clock, so each test starts alone. Every object is
        /// destroyed, so a static reference left to one reads as null, as after Unity unloads a scene.</summary>
        public static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Time.time = 0; Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            Debug.errors.Clear();
            EventSystems.EventSystem.current = null;
            Advertisements.Advertisement.Reset();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more || co.done) { co.done = true; return; }
            var y = co.routine.Current;
            co.resumeFrame = Time.frameCount + 1;
            // Any yield other than WaitForSeconds, including a yielded IEnumerator or Coroutine,
            // waits only one frame here; Unity runs or waits for the nested coroutine.
            co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Brings Awake, OnEnable and OnDisable up to date for one object and its children.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var mb in go.comps.OfType<MonoBehaviour>().ToArray()) Refresh(mb);
            foreach (var ch in go.transform.children.ToArray()) Refresh(ch.go);
        }
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (mb.go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            bool want = mb.go.activeInHierarchy && mb.enabled && !mb.destroyed;
            if (want && !mb.live) { mb.live = true; Send(mb, "OnEnable"); }
            else if (!want && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
            if (!mb.go.activeInHierarchy) foreach (var c in coroutines.Where(c => c.owner == mb)) c.done = true;
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var x in g.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToArray())
                {
                    foreach (var c in x.comps.ToArray()) Kill(c);
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform._parent?.children.Remove(g.transform);
                g.transform._parent = null;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    // This stub sends OnDisable but never OnDestroy, which Unity also calls on a
                    // destroyed script.
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    behaviours.Remove(mb);
                    foreach (var co in coroutines.Where(x => x.owner == mb)) co.done = true;
                }
                if (!(c is Transform)) c.go.comps.Remove(c);
            }
            o.destroyed = true;
        }
        /// <summary>Removes a component at once (a finished tween).</summary>
        internal static void DestroyNow(Object o) => Kill(o);

        internal static MethodInfo Find(object target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var mi))
            {
                for (var t = target.GetType(); mi == null && t != null; t = t.BaseType)
                    mi = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = mi;
            }
            return mi;
        }
        internal static object Call(object target, string method)
        {
            var mi = Find(target, method) ?? throw new MissingMethodException(target.GetType().Name, method);
            return mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
        static void Send(MonoBehaviour mb, string message) { if (Find(mb, message) != null) Guard(() => Call(mb, message)); }
        /// <summary>As in Unity, an exception in a frame's call is logged and the frame goes on.</summary>
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e); }
        }
    }

    static class Cloner
    {
        public static Object Clone(Object original, Vector3? position)
        {
            switch (original)
            {
                case GameObject g: return CloneObject(g, position, g);
                case Component c: return CloneObject(c.gameObject, position, c);
                case Material m: return new Material(m);
                // Unity can also copy other Object types, such as ScriptableObject; here they
                // throw.
                default: throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            }
        }
        static Object CloneObject(GameObject src, Vector3? position, Object wanted)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Build(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            if (position.HasValue) root.transform.localPosition = position.Value;
            World.Refresh(root);
            return (Object)map[wanted];
        }
        static GameObject Build(GameObject s, Dictionary<object, object> map)
        {
            var d = new GameObject(s.name) { active = s.active };
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localScale = s.transform.localScale;
            d.transform.localEulerAngles = s.transform.localEulerAngles;
            foreach (var c in s.comps.Where(c => !(c is Transform) && !c.destroyed)) map[c] = d.Attach(c.GetType());
            foreach (var ch in s.transform.children)
            {
                var dc = Build(ch.go, map);
                dc.transform._parent = d.transform;
                d.transform.children.Add(dc.transform);
            }
            return d;
        }
        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
            && !typeof(IDictionary).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        static void CopyFields(object s, object d, Dictionary<object, object> map)
        {
            for (var t = s.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(d, Map(f.GetValue(s), map));
        }
        /// <summary>Unity's copy: references into the copied hierarchy point at the copy, lists and plain data are new.</summary>
        static object Map(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the copy; Unity's serializer gives a null list, array or
            // [Serializable] class field a new empty instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList l)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in l) r.Add(Map(x, map));
                return r;
            }
            if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
            {
                var r = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, r, map);
                return r;
            }
            // An instance of a class without [Serializable] is shared between original and copy
            // here; Unity does not serialize such a field, so its copy keeps what its own
            // initializer gave.
            return v;
        }
    }
    #endregion

    #region Values
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Abs(float v) => Math.Abs(v);
        public static int Abs(int v) => Math.Abs(v);
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 0, so every run draws the same sequence until InitState is
        /// called; Unity seeds from the system at startup.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>max excluded, as Unity's int Range.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>A fixed step: the stand-in's frames are deterministic.</summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Debug
    {
        /// <summary>Every error logged since the world was cleared.</summary>
        public static readonly List<string> errors = new List<string>();
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) { errors.Add(message?.ToString()); Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android }

    public static class Application
    {
        static string data;
        /// <summary>Set by the host; by default the Assets folder of the repository this runs from.</summary>
        public static string dataPath
        {
            get
            {
                if (data != null) return data;
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
                return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
            set => data = value;
        }
        /// <summary>
        /// This is a fixed folder under the system temp path; Unity uses a folder per company and
        /// product.
        /// </summary>
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "persistent");
        /// <summary>
        /// This is always LinuxPlayer, whatever the machine; Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }
    #endregion

    #region Assets and engine components
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }
    public class Sprite : Object { }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        /// <summary>
        /// The pixels are a plain public array that is read and written directly; Unity's Texture2D
        /// has no such field and goes through GetPixels, SetPixels and Apply.
        /// </summary>
        public Color[] pixels;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(string name = "Material") { this.name = name; }
        public Material(Material source) : this(source.name)
        {
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
        public void SetColor(string property, Color value) => colors[property] = value;
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// Triggers and bools are only recorded; no state machine runs, so no clip plays and no
        /// animation event fires, unlike Unity.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }
    public class Animation : Behaviour { }
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float spatialBlend;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying becomes true only when a clip is set, and it stays true until Stop because
        /// clips have no length here; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
    #endregion
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only what the scripts' using lines need.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object[] arguments;
    }
    /// <summary>Listeners bound in the scene (a target and a method name) are copied with their object, as in Unity.</summary>
    [Serializable]
    public class UnityEventBase
    {
        [SerializeField] List<PersistentCall> calls = new List<PersistentCall>();
        public void AddPersistentListener(Object target, string method, params object[] arguments) =>
            calls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (var c in calls.ToArray())
            {
                var ms = c.target.GetType().GetMethods().Where(m => m.Name == c.method).ToArray();
                var args = c.arguments.Length > 0 || !hasDynamic ? c.arguments : new[] { dynamicArgument };
                var mi = ms.FirstOrDefault(m => m.GetParameters().Length == args.Length) ?? ms.First(m => m.GetParameters().Length == 0);
                if (mi.GetParameters().Length == 0) args = Array.Empty<object>();
                mi.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T value);
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => (listeners ??= new List<UnityAction>()).Add(a);
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (var l in (listeners ?? new List<UnityAction>()).ToArray()) l();
        }
        public void RemoveAllListeners() => listeners?.Clear();
    }
    [Serializable]
    public class UnityEvent<T> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> a) => (listeners ??= new List<UnityAction<T>>()).Add(a);
        public void Invoke(T value)
        {
            InvokePersistent(value, true);
            foreach (var l in (listeners ?? new List<UnityAction<T>>()).ToArray()) l(value);
        }
    }
}
