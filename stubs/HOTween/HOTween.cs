// Stand-in for HOTween 1.x (Holoville.HOTween): the HOTween manager, a hidden MonoBehaviour that runs every tween each frame.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween : MonoBehaviour
    {
        static HOTween instance;
        // Tweeners and sequences HOTween drives itself, in creation order (appended tweens belong to their sequence).
        static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

        public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
        {
            EnsureInstance();
        }

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var tweener = new Tweener(p_target, p_duration, p_parms ?? new TweenParms());
            Add(tweener);
            return tweener;
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal) =>
            To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative) =>
            To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative));

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative,
            EaseType p_easeType, float p_delay) =>
            To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative).Ease(p_easeType).Delay(p_delay));

        // Kills every tween and sequence; returns how many.
        public static int Kill()
        {
            int count = 0;
            foreach (ABSTweenComponent tw in tweens.ToArray())
            {
                tw.Kill();
                count++;
            }
            return count;
        }

        public static int Kill(Tweener p_tweener)
        {
            if (p_tweener == null || p_tweener.killed) return 0;
            p_tweener.Kill();
            return 1;
        }

        // Kills every tween of the target (or that tween or sequence itself), and every sequence with a tween of it.
        public static int Kill(object p_target)
        {
            int count = 0;
            foreach (ABSTweenComponent tw in tweens.ToArray())
            {
                if (!tw.killed && (tw == p_target || tw.IsLinkedTo(p_target)))
                {
                    tw.Kill();
                    count++;
                }
            }
            return count;
        }

        // Jumps the target's tweens to their end, runs their OnComplete and removes them (infinite loops are left alone).
        public static int Complete(object p_target)
        {
            int count = 0;
            foreach (ABSTweenComponent tw in tweens.ToArray())
                if ((tw == p_target || tw.IsLinkedTo(p_target)) && tw.CompleteNow()) count++;
            return count;
        }

        public static int Pause(Tweener p_tweener)
        {
            if (p_tweener == null || p_tweener.killed) return 0;
            p_tweener.Pause();
            return 1;
        }

        public static int Play(Tweener p_tweener)
        {
            if (p_tweener == null || p_tweener.killed) return 0;
            p_tweener.Play();
            return 1;
        }

        internal static void Add(ABSTweenComponent tw)
        {
            EnsureInstance();
            tweens.Add(tw);
        }

        internal static void Remove(ABSTweenComponent tw) => tweens.Remove(tw);

        // The manager object is made on first use, and again if it was destroyed.
        static void EnsureInstance()
        {
            if (instance != null) return;
            var go = new GameObject("HOTween");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<HOTween>();
        }

        void Update()
        {
            if (instance != this) return;
            float dt = Time.deltaTime;
            // A copy: callbacks may kill or create tweens.
            foreach (ABSTweenComponent tw in tweens.ToArray())
            {
                if (tw.killed || tw.paused) continue;
                if (tw.TargetDestroyed())
                {
                    tw.killed = true;
                    Remove(tw);
                    continue;
                }
                try
                {
                    tw.Step(dt);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    tw.killed = true;
                    Remove(tw);
                }
            }
        }
    }
}
