// Stand-in for the Unity engine (UnityEngine): animation. Animator holds its parameters; the legacy Animation
// plays named states on the frame loop (time, speed, wrapMode), with nothing to pose.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public enum PlayMode { StopSameLayer = 0 }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        // Blank clips (from Resources.Load) last 0 s.
        public float length { get; internal set; }
        public WrapMode wrapMode { get; set; }
    }

    [Serializable]
    public sealed class AnimationState
    {
        internal Animation owner;
        // The frame in which it was started: it first advances on the next one.
        internal int startFrame = -1;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public AnimationClip clip { get; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip.length;

        // The state's own mode, else the Animation's, else Once.
        internal WrapMode EffectiveWrapMode =>
            wrapMode != WrapMode.Default ? wrapMode : owner != null && owner.wrapMode != WrapMode.Default ? owner.wrapMode : WrapMode.Once;

        internal void Stop()
        {
            enabled = false;
            weight = 0f;
            time = 0f;
        }

        // Once clips stop at their end (or at 0 going backwards). Loop plays on with time still counting,
        // as in Unity.
        internal void Advance(float deltaTime)
        {
            float step = deltaTime * speed;
            time += step;
            if (EffectiveWrapMode == WrapMode.Once && (speed >= 0f ? time >= length : time <= 0f))
                Stop();
        }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        public Animation() { EngineLoop.FrameTicked += Tick; }

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public bool isPlaying => states.Exists(s => s.enabled);

        // Any name gives a state: one this Animation doesn't hold is a blank clip of length 0.
        public AnimationState this[string name] => State(name);

        AnimationState State(string name)
        {
            AnimationState s = states.Find(x => x.name == name);
            if (s == null)
            {
                AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                states.Add(s = new AnimationState(this, c, name));
            }
            return s;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(this, clip, newName));
        }

        public bool IsPlaying(string name) => states.Exists(s => s.name == name && s.enabled);

        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

        // Stops the others; a state already playing goes on from where it is, as in Unity.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState target = State(animation);
            foreach (AnimationState s in states)
                if (s != target && s.enabled) s.Stop();
            if (!target.enabled) target.startFrame = Time.frameCount;
            target.enabled = true;
            target.weight = 1f;
            return true;
        }

        // The fade is not blended: the target takes over at once.
        public void CrossFade(string animation, float fadeLength) => Play(animation);

        void Tick(float deltaTime)
        {
            if (this == null) { EngineLoop.FrameTicked -= Tick; return; }
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return;
            foreach (AnimationState s in states.ToArray())
                if (s.enabled && s.startFrame != Time.frameCount) s.Advance(deltaTime);
        }
    }

    // Holds its parameters; there is no state machine behind it.
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            // CRC-32 of the name, as Unity hashes state and parameter names.
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void CrossFade(int stateNameHash, float transitionDuration) { }

        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
    }

    // Evaluated linearly between keys, held flat outside them.
    public sealed class AnimationCurve
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k); }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        // Keys stay in time order; -1 if a key already sits at that time.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
            if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
            m_Keys.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Count; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time <= b.time)
                    return a.value + (b.value - a.value) * ((time - a.time) / (b.time - a.time));
            }
            return m_Keys[m_Keys.Count - 1].value;
        }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }
}
