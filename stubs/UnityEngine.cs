// Stand-in for the Unity engine: only the members that the scripts in src/ call, and a frame
// that the host (example/) drives through Engine. No physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
        /// <summary>
        /// A zero vector gives NaN here, unlike Unity, which returns the zero vector for very short
        /// vectors.
        /// </summary>
        public Vector3 normalized { get { return this / magnitude; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
    }

    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

        // Left-handed: +z forward, +y up, +x right.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = N.Vector3.Normalize(new N.Vector3(forward.x, forward.y, forward.z));
            var r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f));
            var u = N.Vector3.Cross(f, r);
            var m = new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return new Quaternion(N.Quaternion.CreateFromRotationMatrix(m));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t))); }

        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            var w = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
            return new Vector3(w.X, w.Y, w.Z);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float v, float min, float max) { return Math.Clamp(v, min, max); }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Sqrt(float f) { return MathF.Sqrt(f); }
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Tan(float f) { return MathF.Tan(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Only null counts as false here, unlike Unity, where a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object o) { return o != null; }
        public override string ToString() { return name; }

        // Clones the original's GameObject, with its components' field values, into the scene.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.components.Clear();
            // Only the object's own components are copied and children are not cloned, unlike
            // Unity, which clones the whole hierarchy.
            foreach (var c in source.components) copy.components.Add(c.CloneFor(copy));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return original is GameObject ? (T)(object)copy : (T)(object)copy.components.First(c => c.GetType() == original.GetType());
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        internal bool live { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.live); } }
        public bool CompareTag(string t) { return tag == t; }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            // Awake and OnEnable wait for the next Engine.Frame here, unlike Unity, which calls
            // Awake at once on an active object.
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Only sets the flag, sending no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no behaviour handles is silently ignored, unlike Unity's default,
            // which logs an error when a message has no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.live && o.name == name); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        internal virtual Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent
        {
            get { return parentTransform; }
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
        internal override Component CloneFor(GameObject owner) { return new Transform { gameObject = owner }; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        class Routine { public string name; public IEnumerator body; public float wake; public int frame; }

        internal bool started;
        List<Routine> routines = new List<Routine>();
        List<(string name, float due)> invokes = new List<(string, float)>();

        internal void Call(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        public void StartCoroutine(IEnumerator routine) { Step(new Routine { body = routine }); }

        public void StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Step(new Routine { name = methodName, body = (IEnumerator)m.Invoke(this, null) });
        }

        public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }
        public void StopAllCoroutines() { routines.Clear(); }
        public void Invoke(string methodName, float time) { invokes.Add((methodName, Time.time + time)); }

        void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.wake = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            r.frame = Engine.frame;
            routines.Add(r);
        }

        // The due Invoke calls, then the due coroutine steps.
        internal void Tick()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                Call(i.name);
            }
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < Engine.frame && r.wake <= Time.time) Step(r);
        }

        internal override Component CloneFor(GameObject owner)
        {
            var c = (MonoBehaviour)base.CloneFor(owner);
            c.started = false;
            c.routines = new List<Routine>();
            c.invokes = new List<(string, float)>();
            return c;
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<int> triggers = new List<int>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(int id) { triggers.Add(id); }
        /// <summary>
        /// Uses string.GetHashCode, which .NET randomizes per process, so ids differ between runs,
        /// unlike Unity's fixed hash.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
    }

    public class Animation : Behaviour { }

    public class AudioSource : Behaviour
    {
        public void Play() { Console.WriteLine("sound " + name); }
        public void Stop() { Console.WriteLine("stop " + name); }
    }

    public class TextMesh : Component { public string text = ""; }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        /// <summary>
        /// Empty here: no torque is applied, unlike Unity.
        /// </summary>
        public void AddTorque(float x, float y, float z, ForceMode mode) { }
    }

    public class Collider : Component { }

    public class Collision { public Collider collider; }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public struct Touch { public Vector2 position; }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Touch touch;
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Touch GetTouch(int index) { return touch; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
    }

    public static class Screen { public static int width, height; }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.pending = Engine.levels[index]; }
        public static void LoadLevel(string name) { Engine.pending = Engine.levels.First(l => l.name == name); }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Values live only in memory for one run, unlike Unity, which keeps them between runs.
        /// </summary>
        public static string GetString(string key) { return values.TryGetValue(key, out var v) ? (string)v : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return values.TryGetValue(key, out var v) ? (int)v : 0; }
    }

    public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }

    /// <summary>
    /// Always true here, unlike Unity, where it depends on the device.
    /// </summary>
    public static class SystemInfo { public static bool supportsVibration { get { return true; } } }

    public static class Handheld { public static void Vibrate() { Console.WriteLine("vibrate"); } }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The host's side of the stand-in: the scene's objects, the levels by build order, the frame.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
        public static string scene;
        public static int frame;
        internal static (string name, Action build)? pending;

        public static void Load(int index)
        {
            foreach (var b in Behaviours(o => o.live).Where(b => b.started)) b.Call("OnDisable");
            objects.Clear();
            scene = levels[index].name;
            levels[index].build();
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var fresh = Behaviours(o => o.live).Where(b => !b.started).ToList();
            foreach (var b in fresh)
            {
                b.started = true;
                b.Call("Awake");
                b.Call("OnEnable");
            }
            foreach (var b in fresh) b.Call("Start");
            foreach (var b in Behaviours(o => o.live).Where(b => b.started)) b.Call("Update");
            foreach (var b in Behaviours(o => o.live)) b.Tick();
            foreach (var b in Behaviours(o => o.live).Where(b => b.started)) b.Call("LateUpdate");
            if (pending is { } level)
            {
                pending = null;
                Load(levels.IndexOf(level));
            }
        }

        static List<MonoBehaviour> Behaviours(Func<GameObject, bool> which)
        {
            return objects.Where(which).ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }
    }
}
