/*
 * Drives particle motion from a vector a subclass returns per particle; the base class fetches the
 * live particles each frame, this code changes their velocities, and the base writes them back.
 */
using UnityEngine;

public abstract class VectorFieldParticleManipulator : ParticleManipulator
{
    public enum VectorType
    {
        Force,
        Velocity
    }

    protected VectorType vectorType;

    protected override void UpdateParticles(ParticleSystem.Particle[] particles, int particleCount)
    {
        // Force adds the vector every frame, so it builds up; Velocity overwrites it.
        if (vectorType == VectorType.Force)
        {
            for (int i = 0; i < particleCount; i++)
            {
                // can't set an acceleration directly, so we accumulate the velocity instead
                particles[i].velocity += GetVector(particles[i]);
            }
        }
        else
        {
            for (int i = 0; i < particleCount; i++)
            {
                // set the velocity directly
                particles[i].velocity = GetVector(particles[i]);
            }
        }
    }

    protected abstract Vector3 GetVector(ParticleSystem.Particle particle);
}
