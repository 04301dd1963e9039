// Stand-in for HOTween 1.x (Holoville.HOTween, .Core): IHOTweenComponent, ABSTweenComponent, the parms base and TweenDelegate.
using System;
using UnityEngine;

namespace Holoville.HOTween
{
    public interface IHOTweenComponent { }
}

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    public abstract class ABSTweenComponentParms
    {
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
    }

    // Shared by Tweener and Sequence: looping, play state and the step a running component takes each frame.
    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        internal float duration;        // one loop
        internal int _loops = 1;        // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal float elapsed;         // time played, delay excluded
        internal bool paused;
        internal bool killed;
        internal Sequence owner;        // set when appended to a sequence, which then drives it
        internal TweenDelegate.TweenCallback onComplete;

        public int loops
        {
            get { return _loops; }
            set { _loops = value; }
        }

        public void Play() { if (!killed) paused = false; }
        public void PlayForward() { Play(); }
        public void Pause() { paused = true; }

        public void Kill()
        {
            if (killed) return;
            killed = true;
            HOTween.Remove(this);
        }

        internal float FullDuration => _loops < 0 ? float.PositiveInfinity : duration * Math.Max(_loops, 1);

        // Applies the state at fullTime (delay excluded, all loops). extraInc: loops an owning Incremental sequence adds.
        internal abstract void GoTo(float fullTime, int extraInc);

        internal abstract bool TargetDestroyed();
        internal abstract bool IsLinkedTo(object target);

        // Uses up the delay; returns the part of dt left for playing, or -1 while still waiting.
        internal virtual float ConsumeDelay(float dt) => dt;

        // One frame of a component that HOTween drives itself.
        internal void Step(float dt)
        {
            dt = ConsumeDelay(dt);
            if (dt < 0f) return;
            elapsed += dt;
            bool done = _loops >= 0 && elapsed >= FullDuration;
            if (done) elapsed = FullDuration;
            GoTo(elapsed, 0);
            if (done) Finish();
        }

        // Jumps to the end (not for infinite loops); returns whether it did.
        internal bool CompleteNow()
        {
            if (killed || _loops < 0) return false;
            ConsumeDelay(float.PositiveInfinity);
            elapsed = FullDuration;
            GoTo(elapsed, 0);
            Finish();
            return true;
        }

        void Finish()
        {
            killed = true;
            HOTween.Remove(this);
            Fire(onComplete);
        }

        internal static void Fire(TweenDelegate.TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }

        // Loop index and time inside that loop for fullTime; finished finite tweens sit at the end of their last loop.
        internal void Locate(float fullTime, out int loop, out float pos)
        {
            if (duration <= 0f) { loop = Math.Max(_loops, 1) - 1; pos = 0f; return; }
            if (_loops >= 0 && fullTime >= FullDuration) { loop = Math.Max(_loops, 1) - 1; pos = duration; return; }
            loop = (int)(fullTime / duration);
            pos = fullTime - loop * duration;
            if (pos > duration) pos = duration;
            if (pos < 0f) pos = 0f;
        }

        internal bool IsBackLoop(int loop) =>
            (loopType == LoopType.Yoyo || loopType == LoopType.YoyoInverse) && (loop & 1) == 1;
    }
}
