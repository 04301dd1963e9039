// Stand-in for the Unity engine (UnityEngine): GameObject, a node of the scene graph holding its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        // The Transform is always first.
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        string tagValue = "Untagged";
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            EngineLoop.gameObjects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is taken as a layer here, while Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => tagValue;
            // Any string is taken as a tag here, and null or empty becomes Untagged; Unity rejects
            // a tag that is not defined in its tag manager.
            set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // OnEnable/OnDisable go to the behaviours of this object and of the children whose activity changes with it;
        // a behaviour never woken gets Awake first.
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            if (before == activeInHierarchy) return;
            if (value) EngineLoop.Activated(this);
            else EngineLoop.Deactivated(this);
        }

        internal void SetActiveSilently(bool value) => activeSelfValue = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.requiredType != null && GetComponent(req.requiredType) == null)
                    AddComponent(req.requiredType);
            Component c = AttachNew(componentType);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineLoop.Wake(mb);
            return c;
        }

        // Creates a component of the type on this object without any message.
        internal Component AttachNew(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Track(mb);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);

        // Depth first, this object included; objects inactive in the hierarchy only when includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list) where T : Component
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.children)
                CollectInChildren(child.gameObject, includeInactive, list);
        }

        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        // Messages go to every MonoBehaviour of an active object, enabled or not.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    received |= Messages.Send(mb, methodName, value);
            return received;
        }

        // Name or "a/b/c" path ("/a/b/c" from a root object); active objects only.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject go in EngineLoop.gameObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (path != name && go.transform.parent != null) continue;
                if (slash < 0)
                {
                    if (go.name == path) return go;
                }
                else if (go.name == path.Substring(0, slash))
                {
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
    }
}
