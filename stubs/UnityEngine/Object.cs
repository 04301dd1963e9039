// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object, with Unity's null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        NotEditable = 8,
    }

    public class Object
    {
        static int nextInstanceId;

        int instanceId = ++nextInstanceId;
        string objectName = "";
        // Set once the object is destroyed: from then on it equals null.
        internal bool destroyed;

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => objectName;
        internal virtual void SetObjectName(string value) => objectName = value ?? "";

        public HideFlags hideFlags { get; set; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override int GetHashCode() => instanceId;

        public override bool Equals(object other) => other == null ? destroyed : other is Object o && this == o;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        // Destroyed at the end of the frame in which t simulated seconds have passed.
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            // allowDestroyingAssets is ignored here, so an asset is destroyed like any other
            // object; Unity refuses to destroy an asset unless that flag is true.
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keepOnLoad = true;
        }

        // Components on objects active in the hierarchy (and such objects themselves when T is GameObject).
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineLoop.gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T self) found.Add(self);
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        // A GameObject (or a component's whole GameObject) is copied with its children, components and their
        // fields; references into the copied tree point at the copies. Other objects (assets) are copied plainly.
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneTree(go, null);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                Cloner.CloneTree(c.gameObject, map);
                return map[c];
            }
            // A memberwise copy shares every reference-typed field with the original, so an array
            // or list inside the asset is the same object in both; Unity gives the clone its own
            // copy of the asset's data.
            var copy = (Object)original.MemberwiseClone();
            copy.instanceId = ++nextInstanceId;
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    // The copying behind Object.Instantiate.
    static class Cloner
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            map ??= new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CopyObject(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            // Unity 4 puts the copy at the root with the original's world pose.
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;

            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var (from, to) in pairs)
                if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);

            if (root.activeInHierarchy) EngineLoop.Activated(root);
            return root;
        }

        static GameObject CopyObject(GameObject from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var to = new GameObject(from.name);
            to.tag = from.tag;
            to.layer = from.layer;
            to.hideFlags = from.hideFlags;
            to.SetActiveSilently(from.activeSelf);
            Transform ft = from.transform, tt = to.transform;
            map[from] = to;
            map[ft] = tt;
            if (parent != null) tt.AttachTo(parent);
            tt.localPosition = ft.localPosition;
            tt.localRotation = ft.localRotation;
            tt.localScale = ft.localScale;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                Component copy = to.AttachNew(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in ft.children)
                CopyObject(child.gameObject, tt, map, pairs);
            return to;
        }

        // Game scripts: the fields Unity serializes (the public ones). Stand-in types: all their state. [NonSerialized] never.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == engineAssembly;
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    // For game scripts this copies public fields, readonly ones included, but
                    // skips private fields marked SerializeField; Unity copies those private
                    // fields too and leaves readonly ones out.
                    if (!(f.IsPublic || engineType) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (TryCopy(f.GetValue(from), map, out object value)) f.SetValue(to, value);
                }
            }
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            switch (value)
            {
                case null:
                case string _:
                case ValueType _:
                    return true;
                case Object o:
                    copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                    return true;
                case Delegate _:
                    return false;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (!TryCopy(array.GetValue(i), map, out object item)) return false;
                        newArray.SetValue(item, i);
                    }
                    copy = newArray;
                    return true;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    if (!TryCopy(element, map, out object item)) return false;
                    list.Add(item);
                }
                copy = list;
                return true;
            }
            // A plain [Serializable] class of the game or a stand-in is copied field by field, as Unity serializes it.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                // Every field of the class and its bases is copied here, private ones included,
                // while Unity copies only the fields it serializes; a null field of such a class
                // stays null in the copy, where Unity's copy holds a new instance.
                object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(InstanceFields))
                        if (TryCopy(f.GetValue(value), map, out object fieldValue)) f.SetValue(clone, fieldValue);
                copy = clone;
                return true;
            }
            return false;
        }
    }
}
