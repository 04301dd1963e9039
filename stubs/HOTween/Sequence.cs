// Stand-in for HOTween 1.x (Holoville.HOTween): Sequence, which plays appended tweens one after another.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        struct Item
        {
            internal float start;
            internal ABSTweenComponent member;
            internal float End => start + member.FullDuration;
        }

        readonly List<Item> items = new List<Item>();
        bool started;
        int curLoop;   // loop the sequence is in
        float curPos;  // position on the sequence's own timeline (0..duration) inside that loop

        public Sequence() : this(null) { }

        // Like HOTween's, a sequence starts paused: it runs once Play()ed.
        public Sequence(SequenceParms p_parms)
        {
            if (p_parms != null)
            {
                _loops = p_parms.loops;
                loopType = p_parms.loopType;
            }
            paused = true;
            HOTween.Add(this);
        }

        // Moves the tween (or sequence) to the end of this sequence; from now on the sequence drives it.
        // Returns the sequence's duration. A member's own delay is not used inside a sequence.
        public float Append(IHOTweenComponent p_twMember)
        {
            var member = (ABSTweenComponent)p_twMember;
            HOTween.Remove(member);
            member.owner = this;
            items.Add(new Item { start = duration, member = member });
            duration += member.FullDuration;
            return duration;
        }

        internal override bool TargetDestroyed()
        {
            foreach (Item item in items)
                if (item.member.TargetDestroyed()) return true;
            return false;
        }

        internal override bool IsLinkedTo(object p_target)
        {
            foreach (Item item in items)
                if (item.member.IsLinkedTo(p_target)) return true;
            return false;
        }

        // Plays forward from the current position to fullTime, loop by loop, so every member passes through its end.
        internal override void GoTo(float fullTime, int extraInc)
        {
            if (duration <= 0f)
            {
                Sweep(0f, 0f, extraInc);
                return;
            }
            if (!started)
            {
                started = true;
                curLoop = 0;
                curPos = 0f;
            }
            Locate(fullTime, out int loop, out float pos);
            for (int l = curLoop; l <= loop; l++)
            {
                bool back = IsBackLoop(l);
                int inc = extraInc + (loopType == LoopType.Incremental ? l : 0);
                float from = curPos;
                if (l > curLoop)
                {
                    if (back) from = duration;
                    else
                    {
                        from = 0f;
                        if (loopType != LoopType.Yoyo && loopType != LoopType.YoyoInverse)
                            Sweep(duration, 0f, inc); // rewind the members for the new loop
                    }
                }
                float to = l < loop ? (back ? 0f : duration) : (back ? duration - pos : pos);
                Sweep(from, to, inc);
                curPos = to;
            }
            curLoop = loop;
        }

        // Sets every member whose span meets [from, to] to its time at 'to', in playing order.
        void Sweep(float from, float to, int inc)
        {
            if (to >= from)
            {
                for (int i = 0; i < items.Count; i++)
                    if (items[i].start <= to && items[i].End >= from) Move(items[i], to, inc);
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                    if (items[i].start <= from && items[i].End >= to) Move(items[i], to, inc);
            }
        }

        static void Move(Item item, float position, int inc)
        {
            ABSTweenComponent m = item.member;
            if (m.killed) return;
            float t = Math.Max(0f, Math.Min(position - item.start, m.FullDuration));
            bool reachesEnd = t >= m.FullDuration && m.elapsed < m.FullDuration;
            m.elapsed = t;
            m.GoTo(t, inc);
            if (reachesEnd) Fire(m.onComplete);
        }
    }
}
