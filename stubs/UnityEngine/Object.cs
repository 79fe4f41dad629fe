// Stand-in for the Unity engine: objects, components and the behaviours the scripts derive from.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject { get { return this; } }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // The Type list only picks the transform kind; no other listed type becomes a
            // component, unlike Unity's constructor, which adds each type.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            // Becoming active only resets animators here. Unity also sends OnEnable and runs Awake
            // at once, while this stub leaves Awake to the next frame's loop.
            if (!was && activeInHierarchy) Enabled(this);
        }

        // Unity resets an animator to its default clip when its object becomes active again.
        static void Enabled(GameObject go)
        {
            if (!go.activeSelf) return;
            Animator animator = go.GetComponent<Animator>();
            if (animator != null) animator.Reset();
            foreach (Transform child in go.transform.children) Enabled(child.gameObject);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.Call { target = this, method = methodName, at = EngineLoop.time + time });
        }

        // Calls a method of this behaviour by name, as the engine does for its messages.
        internal void Send(string method)
        {
            // Only parameterless methods are found, whereas Unity animation events can also call a
            // method that takes one argument.
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // Gravity pulls the body down to the ground at y = 0, where it stops falling.
        internal void Move(float dt)
        {
            // There are no colliders, mass or drag, so bodies pass through one another, unlike
            // Unity's physics.
            if (transform.position.y > 0f || velocity.y > 0f) velocity.y -= 9.81f * dt;
            transform.position += velocity * dt;
            if (transform.position.y >= 0f) return;
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
            velocity.y = 0f;
        }
    }
}
