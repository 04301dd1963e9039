// Stand-in for the Unity engine (UnityEngine): particles, plain. Systems keep their settings and play state;
// nothing is drawn and nothing is alive after Stop.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct CollisionEvent
        {
            public Vector3 intersection { get; internal set; }
        }

        // Playing from the start, as with Unity's playOnAwake.
        bool m_Playing = true;
        float m_Time;

        public ParticleSystem() { EngineLoop.FrameTicked += Tick; }

        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool loop { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;
        public float duration { get; internal set; } = 5f;

        public bool isPlaying => m_Playing;

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
                if (!ps.m_Playing) { ps.m_Playing = true; ps.m_Time = 0f; }
        }

        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Targets(withChildren)) { ps.m_Playing = false; ps.m_Time = 0f; }
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
                if (ps.m_Playing) return true;
            return false;
        }

        // No particles collide here.
        public int GetCollisionEvents(GameObject go, CollisionEvent[] collisionEvents) => 0;

        // This system, and with children those below it.
        List<ParticleSystem> Targets(bool withChildren)
        {
            var list = new List<ParticleSystem> { this };
            if (withChildren && gameObject != null)
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                    if (ps != this) list.Add(ps);
            return list;
        }

        // A system that doesn't loop stops once its duration has run and its last particles have lived.
        void Tick(float deltaTime)
        {
            if (this == null) { EngineLoop.FrameTicked -= Tick; return; }
            if (!m_Playing || gameObject == null || !gameObject.activeInHierarchy) return;
            m_Time += deltaTime;
            if (!loop && m_Time >= duration + startLifetime) { m_Playing = false; m_Time = 0f; }
        }
    }

    // Legacy particles. A blank emitter counts one particle while it emits and none once it stops.
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
        public int particleCount => emit && enabled ? 1 : 0;
    }

    public sealed class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
    }
}
