/*
 * Extinguishes fires hit by this object's particles. Start caches the ParticleSystem. On each
 * particle collision, every recorded collision event is checked, and Extinguish is called on each
 * hit collider that has an ExtinguishableFire.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour {
    private ParticleSystem m_ParticleSystem;
    private List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    private void Start() {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other) {
        // The list is reused between calls, and only the returned count of entries is valid for
        // this collision.
        int events = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);
        for (int i = 0; i < events; i++) {
            var col = m_CollisionEvents[i].colliderComponent;
            var extinguisher = col.GetComponent<ExtinguishableFire>();
            if (extinguisher != null) {
                extinguisher.Extinguish();
            }
        }
    }
}
