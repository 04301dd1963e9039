// Stand-in for the Unity engine (UnityEngine): Transform, a real hierarchy with local and world poses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Setting the parent keeps the world pose, as Unity's parent setter does.
        public Transform parent
        {
            get => parentValue;
            set => Reparent(value ? value : null);
        }

        void Reparent(Transform newParent)
        {
            if (ReferenceEquals(newParent, parentValue)) return;
            for (Transform t = newParent; t != null; t = t.parentValue)
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of its own descendant " + newParent.name);
                    return;
                }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            AttachTo(newParent);
            position = worldPosition;
            rotation = worldRotation;
            localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive && !nowActive) EngineLoop.Deactivated(gameObject);
            else if (!wasActive && nowActive) EngineLoop.Activated(gameObject);
        }

        // Links this transform under newParent, leaving the local pose as it is.
        internal void AttachTo(Transform newParent)
        {
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas
        /// Unity's GetChild throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentValue)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        // A relative path "a/b" through children, inactive ones included.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.parent = null;
        }

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        /// <summary>
        /// The world scale here is the plain component-by-component product of the local scales,
        /// with every rotation ignored. Unity takes lossyScale from the world matrix, so the two
        /// differ under a rotated parent with non-uniform scale. The local scale that Reparent
        /// restores differs in the same way.
        /// </summary>
        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.FromToRotation(Vector3.right, value);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentValue == null ? point : parentValue.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentValue == null ? local : parentValue.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(direction, worldUp);
        }

        // Unity divides by a zero scale component as giving zero.
        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
    }
}
