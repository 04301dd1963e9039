// Stand-in for HOTween 1.x (Holoville.HOTween): the EaseType and LoopType enums, with Penner's easing formulas.
using System;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseInOutSine,
        EaseOutQuad, // HOTween's default ease
        EaseInOutQuad,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack
    }

    public enum LoopType
    {
        Restart,     // every loop plays start -> end
        Yoyo,        // loops alternate forward and backward
        YoyoInverse, // like Yoyo, but the backward leg is played with the ease inverted
        Incremental  // every loop continues from where the previous one ended
    }

    internal static class Easing
    {
        const float Overshoot = 1.70158f;

        // Fraction of the change at normalized time t (0..1); may overshoot 0..1 for the Back eases.
        internal static float Evaluate(EaseType ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            float s = Overshoot;
            switch (ease)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case EaseType.EaseOutQuad: return -t * (t - 2f);
                case EaseType.EaseInOutQuad:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case EaseType.EaseInBack: return t * t * ((s + 1f) * t - s);
                case EaseType.EaseOutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case EaseType.EaseInOutBack:
                    s *= 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                default: return t;
            }
        }
    }
}

// Imported by the game but nothing from them is used; these keep the namespaces in existence.
namespace Holoville.HOTween.Plugins
{
    internal static class PluginsNamespace { }
}

namespace Holoville.HOTween.Plugins.Core
{
    internal static class PluginsCoreNamespace { }
}
