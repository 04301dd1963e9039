/*
 * Forwards particle collisions to the OnCollision delegate, whether this script sits on the
 * emitter or on the object the particles hit.
 */
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    public EventOnParticleCollision OnCollision;
    
    public delegate void EventOnParticleCollision(ParticleSystem.CollisionEvent info);

    ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[1];
    void OnParticleCollision(GameObject other)
    {
        ParticleSystem particles = base.particleSystem != null ? base.particleSystem : other.particleSystem;
        // Events are queried for the side that is not the emitter. The one-slot buffer keeps only
        // the first event, and that event is the one forwarded.
        particles.GetCollisionEvents(base.particleSystem != null ? other : gameObject, collisionEvents);

        if (OnCollision != null)
        {
            OnCollision(collisionEvents[0]);
        }
    }
}
