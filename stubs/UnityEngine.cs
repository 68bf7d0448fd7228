// Stand-in for the Unity engine (UnityEngine), which cannot be had here. It holds only the members
// that the game's scripts call, and in Engine the host's part: frames, serialized fields, a new scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// The scripts import these two namespaces and use nothing from them; a namespace needs a type to exist.
namespace UnityEngine.Networking { class None { } }
namespace UnityEngine.Purchasing { class None { } }

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>One frame: Start once, Update, LateUpdate, the coroutines, then the Animators.</summary>
        public static void Frame(float deltaTime = 1 / 60f)
        {
            frame++;
            Time.time += deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (var c in live.Where(c => !c.started && c))
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (var c in live.Where(c => c)) Call(c, "Update");
            foreach (var c in live.Where(c => c)) Call(c, "LateUpdate");
            // Coroutines and Animators step after LateUpdate here, whereas Unity runs them between
            // Update and LateUpdate; a coroutine here also keeps running while its owner's object
            // is inactive, which Unity stops.
            foreach (var c in coroutines.ToArray().Where(c => !c.done && c.owner && c.Ready)) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var a in live.OfType<Animator>().Where(a => a && a.isInitialized)) a.Update(deltaTime);
        }

        /// <summary>Sets a serialized field, public or not, as a scene load does.</summary>
        public static void Set(Object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Declared);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Destroys every object, as loading a new scene does.</summary>
        public static void Clear()
        {
            foreach (var o in objects.ToArray()) Object.Destroy(o);
            coroutines.Clear();
        }

        internal static void Call(Component c, string method)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                var m = t.GetMethod(method, Declared, null, Type.EmptyTypes, null);
                // An exception from a message leaves the frame here; Unity logs it and goes on
                // with the other scripts.
                if (m != null) { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); return; }
            }
        }

        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    {
                        var v = f.GetValue(from);
                        // Only references to copied objects are redirected: any other reference,
                        // such as a List, is shared by original and copy, whereas Unity's
                        // Instantiate copies serialized lists and classes.
                        f.SetValue(to, v is Object o && map.TryGetValue(o, out var copy) ? copy : v);
                    }
        }
    }

    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>Copies the hierarchy with its components; references inside it point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = ((original as Component)?.gameObject ?? original as GameObject).Copy(null, map);
            foreach (var pair in map) Engine.CopyFields(pair.Key, pair.Value, map);
            if (copy.activeInHierarchy) copy.Toggle(true);
            return (T)map[original];
        }

        public static void Destroy(Object o)
        {
            // Destruction is immediate here and calls neither OnDisable nor OnDestroy; Unity waits
            // until the end of the frame and calls both.
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            go.transform.parent = null;
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(x => x.destroyed = true);
                Engine.objects.Remove(t.gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            active = value;
            if (!value || activeInHierarchy) Toggle(value);
        }

        internal void Toggle(bool on)
        {
            foreach (var c in components.ToArray()) c.Toggle(on);
            foreach (var t in transform.children.ToArray()) if (t.gameObject.active) t.gameObject.Toggle(on);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) c.Toggle(true);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            (includeInactive || activeInHierarchy ? components.OfType<T>() : Enumerable.Empty<T>())
                .Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name; Unity's Instantiate appends (Clone).
            var copy = new GameObject(name) { active = active };
            copy.transform.parent = parent;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var t in transform.children) t.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awake, enabled, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Awake on the first enable, then OnEnable; OnDisable once when it goes off.</summary>
        internal void Toggle(bool on)
        {
            if (on == enabled || destroyed) return;
            enabled = on;
            if (on && !awake)
            {
                awake = true;
                Engine.Call(this, "Awake");
            }
            Engine.Call(this, on ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            c.Step();
            Engine.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        object wait;
        float until;
        int frame;

        internal bool Ready => wait is Coroutine c ? c.done : Engine.frame > frame && Time.time >= until;

        internal void Step()
        {
            done = !routine.MoveNext();
            wait = routine.Current;
            until = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
            frame = Engine.frame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                // Reparenting keeps localPosition, so the world position moves with the new
                // parent; Unity's parent setter keeps the world position instead.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        /// <summary>
        /// position has no setter here, unlike Unity's.
        /// </summary>
        public Vector3 position => parent ? parent.position + parent.rotation * Vector3.Scale(parent.localScale, localPosition) : localPosition;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 up => new Vector3(0, 1);

        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static float value => (float)generator.NextDouble();
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>There is no browser here: prints the address it would open.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class Camera : Component
    {
        /// <summary>
        /// Takes the first Camera on an active object with no tag check; Unity's Camera.main needs
        /// the MainCamera tag.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Camera>().FirstOrDefault();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class Tooltip : Attribute
    {
        public Tooltip(string tooltip) { }
    }

    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
