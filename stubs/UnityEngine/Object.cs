// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Transform, MonoBehaviour and
// ScriptableObject: the engine can't run here. Objects live in plain memory; Instantiate copies a whole
// hierarchy, Awake runs when a MonoBehaviour becomes active, and RunFrame plays one frame of Update calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool m_destroyed;

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_destroyed;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject go = original.Copy(parent);
            go.name += "(Clone)";
            go.Wake();
            return go;
        }

        /// <summary>
        /// The rotation is ignored in this stub, whereas Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject go = original.Copy(parent);
            go.name += "(Clone)";
            go.transform.position = position;
            go.Wake();
            return go;
        }

        /// <summary>
        /// Destruction happens at once in this stub, OnDestroy included, whereas Unity defers it
        /// until after the current frame's Update loop.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.SetParent(null);
            obj.DestroyHierarchy();
        }

        /// <summary>
        /// Empty body: Unity keeps the object alive across scene loads, and this stub has no scenes
        /// to load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> m_components = new List<Component>();
        private bool m_activeSelf = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeInHierarchy => m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) { mb.Awaken(); }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t) { return t; }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Hierarchy())
            {
                if (!go.activeInHierarchy) { continue; }
                foreach (Component c in go.m_components)
                {
                    if (c is T t) { found.Add(t); }
                }
            }
            return found.ToArray();
        }

        // This object and every descendant, parents before children.
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> all = new List<GameObject> { this };
            foreach (Transform child in transform.m_children)
            {
                all.AddRange(child.gameObject.Hierarchy());
            }
            return all;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject go = new GameObject(name) { m_activeSelf = m_activeSelf };
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            go.transform.SetParent(parent);
            foreach (Component c in m_components)
            {
                Component copy = c.Copy();
                copy.gameObject = go;
                go.m_components.Add(copy);
            }
            foreach (Transform child in transform.m_children)
            {
                child.gameObject.Copy(go.transform);
            }
            return go;
        }

        // Runs Awake on the MonoBehaviours of this hierarchy that are active and haven't woken yet.
        internal void Wake()
        {
            List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
            foreach (GameObject go in Hierarchy())
            {
                if (!go.activeInHierarchy) { continue; }
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour mb && !mb.m_awake) { sleeping.Add(mb); }
                }
            }
            foreach (MonoBehaviour mb in sleeping)
            {
                if (mb) { mb.Awaken(); }
            }
        }

        internal void DestroyHierarchy()
        {
            foreach (GameObject go in Hierarchy())
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour mb && mb.m_awake) { mb.Call("OnDestroy"); }
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        // The copy that Instantiate gives a new object; components holding data of their own copy it too.
        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount => m_children.Count;

        // Stand-in objects don't turn: they all face the world's forward.
        public Vector3 forward => new Vector3(0, 0, 1);

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>
        /// Matches only a direct child's name, whereas Unity's Find also takes a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string n)
        {
            return m_children.Find(c => c.name == n);
        }

        /// <summary>
        /// Keeps localPosition, so the world position moves with the new parent, whereas Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        internal void SetParent(Transform p)
        {
            parent?.m_children.Remove(this);
            parent = p;
            p?.m_children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> s_live = new List<MonoBehaviour>();
        internal bool m_awake;

        // Plays one frame: sets Time.deltaTime and calls Update on every live, active MonoBehaviour.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            s_live.RemoveAll(mb => !mb);
            foreach (MonoBehaviour mb in s_live.ToArray())
            {
                // Start is never called in this stub, whereas Unity calls it once before a
                // behaviour's first Update.
                if (mb && mb.gameObject.activeInHierarchy) { mb.Call("Update"); }
            }
        }

        internal void Awaken()
        {
            if (m_awake) { return; }
            m_awake = true;
            s_live.Add(this);
            Call("Awake");
        }

        // Unity calls these messages by name, whatever their access, on the object's type or a base class.
        internal void Call(string message)
        {
            MethodInfo m = null;
            for (Type t = GetType(); m == null && t != null; t = t.BaseType)
            {
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            }
            try
            {
                m?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // The exception escapes to the caller here and ends the frame, whereas Unity logs
                // an exception thrown from a message and goes on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Awake and OnEnable are not called in this stub, unlike Unity's CreateInstance.
            return Activator.CreateInstance<T>();
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }
}
