// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, with its messages found by reflection, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, false, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.AddInvoke(this, methodName, time, true, repeatRate);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);

        public bool IsInvoking(string methodName) => EngineLoop.IsInvoking(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
    }

    // Finds a message by name on a behaviour's class or its bases (the most derived declaration wins, private
    // ones included) and calls it, logging what it throws.
    static class Messages
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = Array.Empty<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var atThisLevel = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) atThisLevel.Add(m);
                if (atThisLevel.Count > 0) { found = atThisLevel.ToArray(); break; }
            }
            cache[(type, name)] = found;
            return found;
        }

        internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name).Length > 0;

        // Calls the message with no argument, or with the value when the method takes one. False if there is none.
        internal static bool Send(MonoBehaviour mb, string name, object value = null)
        {
            MethodInfo[] methods = Find(mb.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo method = methods[0];
            foreach (MethodInfo m in methods)
                if ((m.GetParameters().Length == 1) == (value != null)) { method = m; break; }
            object[] args = Array.Empty<object>();
            if (method.GetParameters().Length == 1)
            {
                Type p = method.GetParameters()[0].ParameterType;
                args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
            }
            try
            {
                if (method.Invoke(mb, args) is IEnumerator routine) EngineLoop.StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException?.ToString() ?? e.ToString());
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Message " + name + " on " + mb.name + " has the wrong argument: " + e.Message);
            }
            return true;
        }
    }
}
