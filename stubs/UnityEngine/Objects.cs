// A plain stand-in for the Unity engine, which is not on this machine: objects, components,
// copies and the messages the game's scripts rely on. Engine (at the end) is the host's side.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Transform from = Holder(original).transform;
            return Instantiate(original, from.position, from.rotation, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject from = Holder(original);
            GameObject copy = from.Copy(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
                Engine.Enable(copy);
            if (original is GameObject)
                return copy as T;
            return (T)(Object)copy.components[from.components.IndexOf(original as Component)];
        }

        /// <summary>
        /// Unlike Unity, which removes the object at the end of the frame and sends OnDisable and
        /// OnDestroy, this stub marks and unparents it at once and sends nothing. A component
        /// passed here is left in place, where Unity would remove it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.destroyed = true;
                gameObject.transform.SetParent(null);
            }
        }

        static GameObject Holder(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
                Engine.Wake(behaviour);
            return component;
        }

        /// <summary>
        /// Switching an object off sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Engine.Enable(this);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            foreach (Component component in components.Skip(1))
                copy.Add(component.Clone());
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform).transform.position = child.position;
            return copy;
        }

        void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
                Engine.behaviours.Add(behaviour);
            }
            if (component is Collider collider)
                Engine.colliders.Add(collider);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        // World space only: nothing here turns, so a creature's up stays up.
        public void Translate(Vector3 translation) => position += translation;

        // Walks a copy, so children can be destroyed during the walk.
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    /// <summary>The host's side of the stand-in: frames, keys and the quit request.</summary>
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool QuitRequested { get; internal set; }

        public static void Reset()
        {
            behaviours.Clear();
            colliders.Clear();
            keys.Clear();
            touching.Clear();
            Time.time = 0;
            QuitRequested = false;
        }

        /// <summary>The key counts as pressed during the next frame only.</summary>
        public static void Press(string key) => keys.Add(key);

        public static void Frame(float length)
        {
            Time.deltaTime = length;
            Time.time += length;
            List<MonoBehaviour> all = behaviours.ToList();
            foreach (MonoBehaviour behaviour in all)
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in all)
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Update");
            Triggers();
            keys.Clear();
        }

        // Every collider is a unit box at its object's position.
        static void Triggers()
        {
            // Only OnTriggerEnter is sent, unlike Unity, which also sends OnTriggerStay and
            // OnTriggerExit. No Rigidbody or trigger flag is needed here either.
            List<Collider> live = colliders.Where(c => c.gameObject.activeInHierarchy).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Vector3 d = live[i].transform.position - live[j].transform.position;
                    if (System.Math.Abs(d.x) >= 1 || System.Math.Abs(d.y) >= 1 || System.Math.Abs(d.z) >= 1)
                        continue;
                    now.Add((live[i], live[j]));
                    if (touching.Contains((live[i], live[j])))
                        continue;
                    SendAll(live[i].gameObject, "OnTriggerEnter", live[j]);
                    SendAll(live[j].gameObject, "OnTriggerEnter", live[i]);
                }
            touching = now;
        }

        // The behaviours are listed before any message goes, so those that an OnEnable creates
        // get their messages from Instantiate alone.
        internal static void Enable(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in Below(gameObject).ToList())
                if (behaviour.gameObject.activeInHierarchy)
                    Wake(behaviour);
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            Send(behaviour, "OnEnable");
        }

        static IEnumerable<MonoBehaviour> Below(GameObject gameObject) => !gameObject.activeSelf
            ? Enumerable.Empty<MonoBehaviour>()
            : gameObject.components.OfType<MonoBehaviour>().Concat(gameObject.transform.children.SelectMany(c => Below(c.gameObject)));

        static void SendAll(GameObject gameObject, string message, Collider other)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, other);
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
