// Stand-in for the Unity engine: the scene's objects, the frame loop and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static float time;

        // The scene's objects whose parent is none.
        public static IEnumerable<GameObject> Roots
        {
            get { return objects.FindAll(o => o.transform.parent == null); }
        }

        internal static void Reset()
        {
            objects.Clear();
            invokes.Clear();
        }

        internal static List<T> Active<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject o in objects.ToArray())
            {
                if (!o.activeInHierarchy) continue;
                foreach (Component c in o.components.ToArray()) if (c is T t) list.Add(t);
            }
            return list;
        }

        // Awake for every active behaviour that has not had it; the animators start their clips.
        internal static void AwakeAll()
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
            {
                if (b.awoken) continue;
                b.awoken = true;
                b.Send("Awake");
            }
        }

        public static void Step()
        {
            SceneManagement.SceneManager.LoadPending();
            float dt = Time.deltaTime;
            AwakeAll();
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
            {
                if (b.started || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                b.Send("Start");
            }
            // Only Update and LateUpdate are sent; FixedUpdate, OnEnable and OnDisable, which
            // Unity also sends, never reach scripts here.
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour b in Active<MonoBehaviour>())
                {
                    if (b.started && b.gameObject.activeInHierarchy) b.Send(message);
                }
            }
            time += dt;
            foreach (Call call in invokes.ToArray())
            {
                if (call.at > time + 1e-4f) continue;
                invokes.Remove(call);
                if (call.target.gameObject.activeInHierarchy) call.target.Send(call.method);
            }
            foreach (Animator a in Active<Animator>()) a.Advance(dt);
            // Bodies move once per frame with that frame's time instead of on Unity's fixed
            // physics step.
            foreach (Rigidbody r in Active<Rigidbody>()) r.Move(dt);
            Input.down.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        // The scene files: the code that builds each scene's objects.
        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        // Like the engine, the scene is swapped at the start of the next frame.
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            EngineLoop.Reset();
            // A scene name that was never registered throws here, whereas Unity logs an error and
            // keeps the current scene.
            builders[sceneName]();
            foreach (Animator a in EngineLoop.Active<Animator>()) a.Reset();
            EngineLoop.AwakeAll();
        }
    }
}
