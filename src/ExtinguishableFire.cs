using UnityEngine;

/// <summary>
/// A fire that particles put out: Extinguish stops every particle system of the fire.
/// </summary>
public class ExtinguishableFire : MonoBehaviour
{
    public void Extinguish()
    {
        foreach (var fireParticles in GetComponentsInChildren<ParticleSystem>())
        {
            fireParticles.Stop();
        }
    }
}
