// Stand-in for the Unity engine: an Animator that plays named clips without transitions, firing
// each clip's events on the components of its own object as the clip passes them.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;

        /// <summary>
        /// Only the plain state name matches; Unity's IsName also accepts the layer-qualified name.
        /// </summary>
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        class Clip
        {
            public float length = 1f;
            public bool loop;
            public (float time, string method)[] events = new (float, string)[0];
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimatorStateInfo info;
        bool stopped;

        public float speed = 1f;
        // The scene's setup: the clip the object plays whenever it becomes active.
        public string defaultClip;

        // The scene's setup, as the engine's animation files hold it.
        public void AddClip(string name, float length, bool loop, params (float time, string method)[] events)
        {
            clips[name] = new Clip { length = length, loop = loop, events = events };
        }

        /// <summary>
        /// The layer argument is ignored in this stub, whereas Unity plays the state on that layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (info.state == stateName) return;
                normalizedTime = 0f;
            }
            info.state = stateName;
            info.normalizedTime = normalizedTime;
            stopped = false;
        }

        public void Stop() { stopped = true; }

        /// <summary>
        /// Parameters are only stored; in Unity they drive the controller's transitions.
        /// </summary>
        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        /// <summary>
        /// layerIndex is ignored because this stub has a single layer; Unity returns the state of
        /// the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return info; }

        // What the screen shows: the state playing now.
        public string stateName { get { return info.state; } }

        internal void Reset()
        {
            info = new AnimatorStateInfo();
            if (defaultClip != null) Play(defaultClip, 0, 0f);
        }

        internal void Advance(float deltaTime)
        {
            if (stopped || info.state == null) return;
            string state = info.state;
            Clip clip;
            if (!clips.TryGetValue(state, out clip)) clip = new Clip();
            float from = info.normalizedTime;
            info.normalizedTime += deltaTime * speed / clip.length;
            foreach (var e in clip.events)
            {
                for (float at = e.time; at <= info.normalizedTime; at += 1f)
                {
                    if (at > from && info.state == state)
                    {
                        foreach (Component c in gameObject.components.ToArray())
                        {
                            if (c is MonoBehaviour b) b.Send(e.method);
                        }
                    }
                    if (!clip.loop) break;
                }
            }
        }
    }
}
