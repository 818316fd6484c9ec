// Stand-in for the Unity engine's player loop and scene loading: the host program registers its
// scene builders (as Unity's build settings list the scenes), hands in key events and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static IList<Action> scenes;
        internal static int? sceneToLoad;

        public static event Action<int> sceneLoaded;
        public static bool running { get; internal set; }
        public static int scene { get; private set; }

        /// <summary>
        /// Clears everything and builds the first scene.
        /// </summary>
        public static void Start(IList<Action> sceneBuilders, int firstScene)
        {
            objects.Clear();
            destroying.Clear();
            touching.Clear();
            sceneToLoad = null;
            Input.Reset();
            Application.targetFrameRate = -1;
            scenes = sceneBuilders;
            running = true;
            Load(firstScene);
            DestroyPending();
        }

        public static void KeyDown(KeyCode key) => Input.Queue(key, true);
        public static void KeyUp(KeyCode key) => Input.Queue(key, false);

        /// <summary>
        /// One frame: input, Start then Update of each script in creation order, physics, triggers,
        /// animation and sound, then the scene load and the destroys asked for.
        /// </summary>
        public static void Frame()
        {
            if (!running) return;
            Input.NextFrame();
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour s in scripts.Where(s => !s.started))
            {
                s.started = true;
                if (s) s.Send("Start");
            }
            // Time steps are fixed here, 1/targetFrameRate or 1/60 while that is not positive,
            // unlike Unity, which measures the real time each frame took.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            foreach (MonoBehaviour s in scripts)
            {
                if (s) s.Send("Update");
            }
            // Bodies move by velocity times deltaTime once per frame, with no gravity, collisions
            // or fixed step, unlike Unity's physics, which applies gravity by default.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                Vector3 p = body.transform.position;
                body.transform.position = new Vector3(p.x + body.velocity.x * Time.deltaTime, p.y + body.velocity.y * Time.deltaTime, p.z);
            }
            Triggers();
            foreach (Animator a in Object.FindObjectsOfType<Animator>()) a.Step();
            foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>()) a.Step(Time.deltaTime);
            if (sceneToLoad is int i)
            {
                sceneToLoad = null;
                Load(i);
            }
            DestroyPending();
        }

        // A trigger's own scripts hear of each collider that starts or stops overlapping it.
        static void Triggers()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            touching.RemoveWhere(p => !p.Item1 || !p.Item2);
            foreach (Collider2D t in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider2D c in colliders.Where(c => c.gameObject != t.gameObject))
                {
                    bool now = t.Overlaps(c);
                    if (now == touching.Contains((t, c))) continue;
                    if (now) touching.Add((t, c));
                    else touching.Remove((t, c));
                    // Only the trigger's object is told here; Unity also sends the message to the
                    // other collider's object.
                    foreach (MonoBehaviour s in t.gameObject.components.OfType<MonoBehaviour>())
                    {
                        s.Send(now ? "OnTriggerEnter2D" : "OnTriggerExit2D", c);
                    }
                }
            }
        }

        static void Load(int index)
        {
            destroying.AddRange(objects.Where(g => !g.kept));
            DestroyPending();
            scene = index;
            scenes[index]();
            sceneLoaded?.Invoke(index);
        }

        static void DestroyPending()
        {
            foreach (Object o in destroying)
            {
                GameObject g = o.owner;
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            destroying.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
