// Stand-in for HOTween 1.x (Holoville.HOTween): the TweenParms and SequenceParms builders.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    /// <summary>
    /// Only props, ease, delay, loops and OnComplete are kept in this stub; HOTween's own
    /// TweenParms offers many more settings and callbacks.
    /// </summary>
    public class TweenParms : ABSTweenComponentParms
    {
        internal struct PropParm
        {
            internal string name;
            internal object endVal;
            internal bool isRelative;
        }

        internal readonly List<PropParm> props = new List<PropParm>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string p_propName, object p_endVal) => Prop(p_propName, p_endVal, false);

        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Add(new PropParm { name = p_propName, endVal = p_endVal, isRelative = p_isRelative });
            return this;
        }

        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }

        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }

        public TweenParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
    }

    public class SequenceParms : ABSTweenComponentParms
    {
        public SequenceParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }
    }
}
