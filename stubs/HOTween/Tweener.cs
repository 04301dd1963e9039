// Stand-in for HOTween 1.x (Holoville.HOTween): Tweener, which animates named fields/properties of a target by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        internal readonly object target;
        readonly List<TweenParms.PropParm> parms;
        readonly EaseType ease;
        float delayLeft;
        List<TweenProp> props; // null until the tween starts (after its delay)

        internal Tweener(object p_target, float p_duration, TweenParms p_parms)
        {
            target = p_target;
            duration = p_duration;
            parms = new List<TweenParms.PropParm>(p_parms.props);
            ease = p_parms.ease;
            delayLeft = p_parms.delay;
            _loops = p_parms.loops;
            loopType = p_parms.loopType;
            onComplete = p_parms.onComplete;
        }

        internal override float ConsumeDelay(float dt)
        {
            if (delayLeft <= 0f) return dt;
            delayLeft -= dt;
            if (delayLeft > 0f) return -1f;
            float rest = -delayLeft;
            delayLeft = 0f;
            return rest;
        }

        internal override bool TargetDestroyed() => target is UnityEngine.Object o && o == null;

        internal override bool IsLinkedTo(object p_target) => ReferenceEquals(target, p_target);

        internal override void GoTo(float fullTime, int extraInc)
        {
            if (props == null) Startup();
            Locate(fullTime, out int loop, out float pos);
            float p = duration > 0f ? pos / duration : 1f;
            float f;
            if (!IsBackLoop(loop)) f = Easing.Evaluate(ease, p);
            else if (loopType == LoopType.YoyoInverse) f = 1f - Easing.Evaluate(ease, p);
            else f = Easing.Evaluate(ease, 1f - p);
            int inc = extraInc + (loopType == LoopType.Incremental ? loop : 0);
            foreach (TweenProp prop in props) prop.Apply(f, inc);
        }

        // Reads the start values; a property that can't be tweened is reported and left out.
        void Startup()
        {
            props = new List<TweenProp>();
            foreach (TweenParms.PropParm parm in parms)
            {
                TweenProp prop = TweenProp.Create(target, parm);
                if (prop != null) props.Add(prop);
            }
        }
    }

    // One tweened field or property. Values are kept as float components (x,y,z / r,g,b,a / Euler angles).
    internal sealed class TweenProp
    {
        enum Kind { Float, Int, Vector2, Vector3, Color, Rotation }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        Action<object> set;
        Kind kind;
        bool relative;
        float[] start, change;
        Quaternion startRot;
        object exactEnd; // absolute end value, set as-is when the tween reaches it

        internal static TweenProp Create(object target, TweenParms.PropParm parm)
        {
            Type memberType = null;
            Func<object> get = null;
            Action<object> set = null;
            for (Type t = target.GetType(); t != null && get == null; t = t.BaseType)
            {
                PropertyInfo pi = t.GetProperty(parm.name, Flags);
                if (pi != null && pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    memberType = pi.PropertyType;
                    get = () => pi.GetValue(target, null);
                    set = v => pi.SetValue(target, v, null);
                    break;
                }
                FieldInfo fi = t.GetField(parm.name, Flags);
                if (fi != null)
                {
                    memberType = fi.FieldType;
                    get = () => fi.GetValue(target);
                    set = v => fi.SetValue(target, v);
                }
            }
            if (get == null)
            {
                Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property \"" + parm.name + "\"");
                return null;
            }

            var prop = new TweenProp { set = set, relative = parm.isRelative };
            // Only float, int, Vector2, Vector3, Color and Quaternion members can be tweened in
            // this stub, while HOTween's plugins also handle other types such as Vector4, Rect and
            // string.
            if (memberType == typeof(float)) prop.kind = Kind.Float;
            else if (memberType == typeof(int)) prop.kind = Kind.Int;
            else if (memberType == typeof(Vector2)) prop.kind = Kind.Vector2;
            else if (memberType == typeof(Vector3)) prop.kind = Kind.Vector3;
            else if (memberType == typeof(Color)) prop.kind = Kind.Color;
            else if (memberType == typeof(Quaternion)) prop.kind = Kind.Rotation;
            else
            {
                Debug.LogWarning("HOTween: can't tween \"" + parm.name + "\" of type " + memberType.Name);
                return null;
            }

            object current = get();
            float[] end = prop.ToFloats(parm.endVal);
            if (end == null)
            {
                Debug.LogWarning("HOTween: end value " + parm.endVal + " doesn't fit \"" + parm.name + "\" (" + memberType.Name + ")");
                return null;
            }
            if (prop.kind == Kind.Rotation) prop.startRot = (Quaternion)current;
            prop.start = prop.ToFloats(current);
            prop.change = new float[end.Length];
            for (int i = 0; i < end.Length; i++)
            {
                if (prop.relative) prop.change[i] = end[i];
                else if (prop.kind == Kind.Rotation) prop.change[i] = Mathf.DeltaAngle(prop.start[i], end[i]); // shortest way
                else prop.change[i] = end[i] - prop.start[i];
            }
            if (!prop.relative)
                prop.exactEnd = prop.kind == Kind.Rotation && parm.endVal is Quaternion ? parm.endVal : prop.FromFloats(end);
            return prop;
        }

        internal void Apply(float f, int inc)
        {
            if (exactEnd != null && f == 1f && inc == 0)
            {
                set(exactEnd);
                return;
            }
            float k = f + inc;
            var v = new float[start.Length];
            for (int i = 0; i < v.Length; i++)
                v[i] = relative && kind == Kind.Rotation ? change[i] * k : start[i] + change[i] * k;
            if (kind == Kind.Rotation && relative)
                set(startRot * Quaternion.Euler(v[0], v[1], v[2]));
            else
                set(FromFloats(v));
        }

        // A value (the member's own type, or a boxed number, or a Vector3 of Euler angles for a rotation) as components.
        float[] ToFloats(object value)
        {
            switch (kind)
            {
                case Kind.Float:
                case Kind.Int:
                    if (value is IConvertible) return new[] { Convert.ToSingle(value) };
                    return null;
                case Kind.Vector2:
                    if (value is Vector2 a) return new[] { a.x, a.y };
                    if (value is Vector3 b) return new[] { b.x, b.y };
                    return null;
                case Kind.Vector3:
                    if (value is Vector3 c) return new[] { c.x, c.y, c.z };
                    if (value is Vector2 d) return new[] { d.x, d.y, 0f };
                    return null;
                case Kind.Color:
                    if (value is Color e) return new[] { e.r, e.g, e.b, e.a };
                    return null;
                default:
                    if (value is Quaternion q) value = q.eulerAngles;
                    if (value is Vector3 g) return new[] { g.x, g.y, g.z };
                    return null;
            }
        }

        object FromFloats(float[] v)
        {
            switch (kind)
            {
                case Kind.Float: return v[0];
                case Kind.Int: return (int)Math.Round(v[0]);
                case Kind.Vector2: return new Vector2(v[0], v[1]);
                case Kind.Vector3: return new Vector3(v[0], v[1], v[2]);
                case Kind.Color: return new Color(v[0], v[1], v[2], v[3]);
                default: return Quaternion.Euler(v[0], v[1], v[2]);
            }
        }
    }
}
