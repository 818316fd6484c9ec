// Stand-in for the Unity engine (UnityEngine): only the members the scripts of src/ call, and what
// running them takes. It is not Unity; Engine.cs runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // A missing or destroyed object counts as false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>
        /// Destroying a component here removes its whole GameObject at the end of the frame, unlike
        /// Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object o) => Engine.destroying.Add(o);

        public static void DontDestroyOnLoad(Object o) => o.owner.kept = true;

        internal GameObject owner => this as GameObject ?? (this as Component)?.gameObject;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // The component copies the object's name when added, so a later rename of the
            // GameObject does not reach it, unlike Unity, where a component's name is its
            // GameObject's.
            T c = new T { name = name };
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.Send("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Unity calls a script's own Awake, Start, Update and trigger methods by name.
        internal void Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Light : Behaviour
    {
        public float range { get; set; }
        public float intensity { get; set; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>
        /// The collider is an axis-aligned box of this size centred on the transform position, and
        /// the transform's scale plays no part, unlike Unity, where colliders scale with their
        /// transform.
        /// </summary>
        internal bool Overlaps(Collider2D o) =>
            Math.Abs(transform.position.x - o.transform.position.x) * 2 < size.x + o.size.x &&
            Math.Abs(transform.position.y - o.transform.position.y) * 2 < size.y + o.size.y;
    }

    /// <summary>
    /// Shows the playing clip's frames on the SpriteRenderer beside it, named "01", "02" and on,
    /// counted from the frame "AnimationID" last changed.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        int shownID = -1, frame;

        public void SetInteger(string name, int value) => ints[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        public int GetInteger(string name) => ints.GetValueOrDefault(name);

        internal void Step()
        {
            int id = GetInteger("AnimationID");
            frame = id == shownID ? frame + 1 : 1;
            shownID = id;
            GetComponent<SpriteRenderer>().sprite = new Sprite(frame.ToString("00"));
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>
    /// A clip that does not loop stops once its length has played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        float time;

        public void Play() { isPlaying = true; time = 0f; }
        public void Stop() => isPlaying = false;

        internal void Step(float deltaTime)
        {
            time += deltaTime;
            if (!loop && clip && time >= clip.length) isPlaying = false;
        }
    }

    public class Camera : Behaviour { }

    public enum KeyCode
    {
        E, F, C, X, K, R, H, LeftShift, LeftArrow, RightArrow,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6
    }

    /// <summary>
    /// Key events from the host (and from keybd_event in user32) are seen on the next frame.
    /// </summary>
    public static unsafe class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool down)> events = new List<(KeyCode, bool)>();

        [DllImport("user32.dll")]
        static extern void user32_set_handler(delegate* unmanaged<byte, int, void> handler);

        static Input() => user32_set_handler(&KeybdEvent);

        // VK_SHIFT (0x10) as Windows delivers it; flag 0x0002 is a key-up.
        [UnmanagedCallersOnly]
        static void KeybdEvent(byte vk, int flags)
        {
            if (vk == 0x10) Queue(KeyCode.LeftShift, (flags & 0x0002) == 0);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Queue(KeyCode key, bool isDown) => events.Add((key, isDown));

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var e in events)
            {
                if (e.down ? held.Add(e.key) : held.Remove(e.key)) (e.down ? down : up).Add(e.key);
            }
            events.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            events.Clear();
            NextFrame();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;

        public static float Range(float min, float max) => min + (max - min) * (random.Next(0x1000001) / (float)0x1000000);
    }

    public static class Mathf
    {
        public const float Epsilon = float.Epsilon;
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Engine.running = false;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        /// <summary>
        /// preferredRefreshRate is ignored in this stub, and the values are stored as given; Unity
        /// uses the refresh rate when picking a full-screen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
