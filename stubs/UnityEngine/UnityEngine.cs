// A plain stand-in for the Unity engine: only what the game's scripts, the example and the tests
// call. No drawing, sound or physics simulation; Engine plays the frames, coroutines and contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<GameObject> destroyed = new();
        internal static double now;

        // Empties the scene as loading a scene does; held keys and touches are let go.
        public static void NewScene()
        {
            scene.Clear();
            coroutines.Clear();
            destroyed.Clear();
            Input.keys.Clear();
            Input.touchCount = 0;
        }

        // Plays one frame: Start, Update, the coroutines whose wait is over, LateUpdate.
        public static void Frame(float length)
        {
            Time.deltaTime = length * Time.timeScale;
            now += Time.deltaTime;
            var scripts = scene.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();
            foreach (var s in scripts.Where(s => !s.started))
            {
                s.started = true;
                s.Receive("Start");
            }
            scripts.ForEach(s => s.Receive("Update"));
            foreach (var c in coroutines.ToList())
                if (c.wakeAt <= now + 1e-4) c.Step();
            scripts.ForEach(s => s.Receive("LateUpdate"));
            scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            coroutines.RemoveAll(c => c.done || !scene.Contains(c.owner.gameObject));
        }

        public static void Play(float seconds, float length = .1f)
        {
            for (int i = 0; i < Math.Round(seconds / length); i++) Frame(length);
        }

        // Tells both objects' scripts OnCollisionEnter2D, each naming the other object.
        public static void Collide(GameObject a, GameObject b)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var s in self.components.OfType<MonoBehaviour>().ToList())
                    s.Receive("OnCollisionEnter2D", new Collision2D { gameObject = other });
        }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a null check: an object stays true after Destroy, unlike Unity, where a destroyed
        /// object compares as false.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        // A GameObject goes at the end of the frame, with its scripts and coroutines.
        public static void Destroy(Object obj)
        {
            // Components and assets are ignored, and only GameObjects are removed, unlike Unity,
            // which also destroys components.
            if (obj is GameObject go) Engine.destroyed.Add(go);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.started = false;
                if (k is Transform t) copy.transform = t;
                copy.components.Add(k);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public int layer;
        public Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        // A Transform such as a RectTransform takes the place of the object's transform.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var s in components.OfType<MonoBehaviour>().ToList())
                received |= s.Receive(methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// There is no hierarchy, so only the object itself is searched, unlike Unity, which also
        /// searches its parents.
        /// </summary>
        public T GetComponentInParent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            c.Step();
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }

        // Calls this script's method of that name, public or private, with the value if it takes one.
        internal bool Receive(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return m != null;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal bool done;

        internal void Step()
        {
            done = !routine.MoveNext();
            // Every yield must be a WaitForSeconds. A yield of null throws here, unlike Unity,
            // where it waits one frame.
            if (!done) wakeAt = Engine.now + ((WaitForSeconds)routine.Current).seconds;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(.5f, .5f, .5f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    // A bit for each layer.
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class PhysicsMaterial2D : Object
    {
        public float friction;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool freezeRotation;
    }

    // A box of size centred on the object's position. It takes the material's friction when the
    // material is handed to it.
    public class Collider2D : Component
    {
        public Vector2 size;
        public float friction { get; private set; }
        PhysicsMaterial2D material;

        public PhysicsMaterial2D sharedMaterial
        {
            get => material;
            set => (material, friction) = (value, value.friction);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var g in Engine.scene.Where(g => (layerMask & 1 << g.layer) != 0))
            {
                var c = g.GetComponent<Collider2D>();
                if (c == null) continue;
                float dx = Math.Max(Math.Abs(point.x - g.transform.position.x) - c.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - g.transform.position.y) - c.size.y / 2, 0);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }
    }

    public enum KeyCode { LeftArrow, RightArrow }

    // The example and the tests hold keys and set touchCount.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new();
        public static int touchCount;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// The axis name is ignored, and the value jumps straight to −1, 0 or 1 with no smoothing,
        /// unlike Unity's keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory for the run, unlike Unity, which saves them between sessions.
        /// </summary>
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
