// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, the parts attached to a GameObject.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;

        internal override string GetObjectName() => owner != null ? owner.name : base.GetObjectName();

        internal override void SetObjectName(string value)
        {
            if (owner != null) owner.name = value;
            else base.SetObjectName(value);
        }

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => owner.GetComponentsInChildren<T>(includeInactive);

        public Collider collider => owner.collider;
        public Renderer renderer => owner.renderer;
        public Rigidbody rigidbody => owner.rigidbody;
        public AudioSource audio => owner.audio;
        public ParticleSystem particleSystem => owner.particleSystem;
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        // A MonoBehaviour gets OnEnable/OnDisable when toggled while its object is active.
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) EngineLoop.EnabledChanged(mb);
            }
        }

        internal void SetEnabledSilently(bool value) => enabledValue = value;
    }
}
