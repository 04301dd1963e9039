// Stand-in for the Unity engine (UnityEngine): audio, plain but with time. A source plays its clip for the
// clip's length (after any delay) on the frame loop; nothing is heard.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0 }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        // Blank clips (from Resources.Load) last 0 s.
        public float length { get; }
    }

    // Play starts the clip after its delay, counting from the next frame; the source stops on the first frame
    // at which the clip has run its length (so a clip of length 0 plays until the next frame's updates are
    // done), unless it loops. A paused source, or one disabled or in an inactive object, does not advance.
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing, m_Paused;
        float m_Delay, m_Time, m_OneShotLeft;
        bool m_OneShot;
        int m_StartFrame = -1, m_OneShotFrame = -1;

        public AudioSource() { EngineLoop.FrameTicked += Tick; }

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        public bool isPlaying => (m_Playing || m_OneShot) && !m_Paused;

        // A paused source goes on from where it was, as Unity 4's Play does.
        public void Play()
        {
            if (m_Paused) m_Paused = false;
            else PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            m_Playing = true;
            m_Paused = false;
            m_Delay = delay;
            m_Time = 0f;
            m_StartFrame = Time.frameCount;
        }

        // Plays over whatever is playing, without changing clip.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            m_OneShot = true;
            m_OneShotLeft = System.Math.Max(m_OneShotLeft, clip.length);
            m_OneShotFrame = Time.frameCount;
        }

        public void Stop()
        {
            m_Playing = m_Paused = m_OneShot = false;
            m_Time = m_Delay = m_OneShotLeft = 0f;
        }

        public void Pause() { if (m_Playing || m_OneShot) m_Paused = true; }

        void Tick(float deltaTime)
        {
            if (this == null) { EngineLoop.FrameTicked -= Tick; return; }
            if (m_Paused || !enabled || gameObject == null || !gameObject.activeInHierarchy) return;
            float step = deltaTime * pitch;
            if (m_OneShot && Time.frameCount != m_OneShotFrame)
            {
                m_OneShotLeft -= step;
                if (m_OneShotLeft <= 0f) { m_OneShot = false; m_OneShotLeft = 0f; }
            }
            if (!m_Playing || Time.frameCount == m_StartFrame) return;
            if (m_Delay > 0f)
            {
                m_Delay -= deltaTime;
                if (m_Delay > 0f) return;
                step = -m_Delay * pitch; // the part of this frame after the delay
                m_Delay = 0f;
            }
            m_Time += step;
            float length = clip != null ? clip.length : 0f;
            if (m_Time >= length)
            {
                if (!loop || clip == null) { m_Playing = false; m_Time = 0f; }
                else m_Time = length > 0f ? m_Time % length : 0f;
            }
        }
    }
}
