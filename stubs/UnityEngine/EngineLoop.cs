// Stand-in for the Unity engine (UnityEngine): EngineLoop, the frame loop that the host or a test drives (stand-in only,
// not in Unity), and the scene's bookkeeping: live objects, behaviours, Invokes, coroutines and pending Destroys.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        const double Eps = 1e-5;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> notStarted = new List<MonoBehaviour>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<AsyncOperation> asyncOperations = new List<AsyncOperation>();
        static readonly HashSet<Object> beingDestroyed = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static double fixedTimeOwed;

        // Raised once a frame after Update, Invokes and coroutines, with the frame's deltaTime: for stand-in
        // components that are not MonoBehaviours and need time to pass.
        internal static event Action<float> FrameTicked;

        // Runs frames of 0.02 s until the time is used.
        public static void Run(float seconds)
        {
            // Whole 0.02 s frames run first, then one shorter frame for any rest above 1e-4 s, so
            // 0.05 gives two frames of 0.02 s and one of 0.01 s.
            int frames = (int)Math.Floor(seconds / 0.02 + 1e-4);
            for (int i = 0; i < frames; i++) Step(0.02f);
            double rest = seconds - frames * 0.02;
            if (rest > 1e-4) Step((float)rest);
        }

        // One frame: Start, FixedUpdate (per 0.02 s owed), Update, Invokes, coroutines, FrameTicked, LateUpdate,
        // end-of-frame coroutines, then the Destroys that are due.
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.now += deltaTime;
            Time.deltaTime = deltaTime;
            CompleteAsyncOperations();
            RunStarts();
            fixedTimeOwed += deltaTime;
            // Eps lets float error still count as a full fixed step, and any time left over
            // carries into the next frame: with a fixedDeltaTime of 0.02, a 0.05 s frame runs two
            // FixedUpdates and keeps 0.01 s owed.
            while (fixedTimeOwed >= Time.fixedDeltaTime - Eps)
            {
                fixedTimeOwed -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToAll("FixedUpdate");
                RunStarts();
            }
            Time.deltaTime = deltaTime;
            SendToAll("Update");
            RunInvokes();
            ResumeCoroutines(false);
            if (FrameTicked != null)
                foreach (Action<float> handler in FrameTicked.GetInvocationList())
                {
                    try { handler(deltaTime); }
                    catch (Exception e) { Debug.LogError(e.ToString()); }
                }
            // Behaviours created during Update, Invokes, coroutines or FrameTicked get Start here,
            // so they also receive this frame's LateUpdate.
            RunStarts();
            SendToAll("LateUpdate");
            ResumeCoroutines(true);
            RunDestroys();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in notStarted.ToArray())
            {
                if (mb.destroyed) { notStarted.Remove(mb); continue; }
                if (!mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                notStarted.Remove(mb);
                Messages.Send(mb, "Start");
            }
        }

        static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                    Messages.Send(mb, message);
        }

        // ---- Life of behaviours ----

        internal static void Track(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            notStarted.Add(mb);
        }

        // Awake the first time, then OnEnable when enabled.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnEnable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            Messages.Send(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        // The object and the children whose activity follows it have become active in the hierarchy.
        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (mb.awoken && mb.enabled) Messages.Send(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.now + Math.Max(0f, delay)));

        static void RunDestroys()
        {
            while (true)
            {
                // The loop runs again because OnDisable or OnDestroy handlers may schedule more
                // Destroys that are already due.
                var due = destroys.FindAll(d => d.due <= Time.now + Eps);
                if (due.Count == 0) return;
                destroys.RemoveAll(d => d.due <= Time.now + Eps);
                foreach (var (obj, _) in due)
                    if (obj) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // A Destroy of the same object called from its own OnDisable or OnDestroy is ignored
            // here, so it is not torn down twice.
            if (!beingDestroyed.Add(obj)) return;
            try { DestroyOne(obj); }
            finally { beingDestroyed.Remove(obj); }
        }

        static void DestroyOne(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        if (mb.enabled && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnDisable");
                        Messages.Send(mb, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    Forget(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed) Messages.Send(mb, "OnDisable");
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Send(mb, "OnDestroy");
            // When an OnDestroy handler destroyed an ancestor, that call already removed this
            // whole tree, so nothing is left to do.
            if (go.destroyed) return;
            go.transform.AttachTo(null);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
                gameObjects.Remove(g);
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) CollectTree(child.gameObject, tree);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                notStarted.Remove(mb);
                invokes.RemoveAll(e => e.target == (object)mb);
                StopCoroutines(mb);
            }
        }

        // ---- Invoke ----

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string name;
            public double due;
            public bool repeating;
            public float rate;
            public bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, bool repeating, float rate)
        {
            if (!Messages.Has(mb, name))
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { target = mb, name = name, due = Time.now + Math.Max(0f, time), repeating = repeating, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in invokes)
                if (e.target == (object)mb && e.name == name) e.cancelled = true;
            invokes.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            invokes.Exists(e => e.target == (object)mb && e.name == name && !e.cancelled);

        // Due calls in order of time; a repeating one catches up if the frame was long.
        static void RunInvokes()
        {
            var due = invokes.FindAll(e => e.due <= Time.now + Eps);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeEntry e in due)
            {
                while (!e.cancelled && e.due <= Time.now + Eps && !e.target.destroyed)
                {
                    if (!e.repeating) e.cancelled = true;
                    else e.due = e.rate > 0f ? e.due + e.rate : Time.now + 1e-3;
                    Messages.Send(e.target, e.name);
                }
            }
            invokes.RemoveAll(e => e.cancelled || e.target.destroyed);
        }

        // ---- Coroutines ----

        // Runs at once up to the first yield, as Unity does.
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb };
            if (routine == null || mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitingFor = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                object yielded = top.Current;
                // A yielded IEnumerator runs on this coroutine's own stack, and the outer routine
                // resumes in the same call once it ends.
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = yielded;
                if (yielded is WaitForSeconds wait) co.resumeAt = Time.now + wait.seconds;
                return;
            }
            co.stack.Clear();
            co.done = true;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                bool ready = co.waitingFor switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    _ when endOfFrame || co.lastFrame == Time.frameCount => false,
                    WaitForSeconds _ => Time.now + Eps >= co.resumeAt,
                    Coroutine other => other.done,
                    AsyncOperation operation => operation.isDone,
                    _ => true,
                };
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)mb) co.done = true;
        }

        // ---- Async operations ----

        internal static AsyncOperation NewAsyncOperation(Action completion)
        {
            // The operation completes at the start of the next Step, before any Start or update
            // runs.
            var op = new AsyncOperation { doneFrame = Time.frameCount + 1, completion = completion };
            asyncOperations.Add(op);
            return op;
        }

        static void CompleteAsyncOperations()
        {
            foreach (AsyncOperation op in asyncOperations.ToArray())
            {
                if (Time.frameCount < op.doneFrame) continue;
                asyncOperations.Remove(op);
                op.isDone = true;
                try { op.completion?.Invoke(); }
                catch (Exception e) { Debug.LogError(e.ToString()); }
            }
        }
    }
}
