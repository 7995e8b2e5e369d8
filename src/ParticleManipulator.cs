using UnityEngine;

/// <summary>
/// An abstract base class for particle manipulatos. Particle manipulators differ from particle effectors (Shuriken) as they
/// directly manipulate the particles' properties each frame instead of adjusting forces in the particle system.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public abstract class ParticleManipulator : MonoBehaviour
{
    protected ParticleSystem particleSystem;
    private ParticleSystem.Particle[] particles;

    /// <summary>
    /// This property starts as false, so subclasses must set it before particles are changed.
    /// </summary>
    public bool Enabled { get; set; }

    private void Awake()
    {
        particleSystem = GetComponent<ParticleSystem>();
        // The buffer is sized once, so raising the system's particle limit later is not reflected
        // in it.
        particles = new ParticleSystem.Particle[particleSystem.maxParticles];
	}
	
	// Update is called once per frame
	private void Update () 
    {
	    if (particles != null && Enabled)
	    {
	        // Only the first particleCount entries are live, and the rest of the buffer is stale
	        // data.
	        int particleCount = particleSystem.GetParticles(particles);

	        UpdateParticles(particles, particleCount);

	        particleSystem.SetParticles(particles, particleCount);
	    }

        // Runs every frame even when Enabled is false or the buffer is missing.
        OnUpdate();
	}

    protected abstract void UpdateParticles(ParticleSystem.Particle[] particles, int particleCount);

    protected virtual void OnUpdate()
    {
        
    }

}
