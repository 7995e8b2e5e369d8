/*
 * Shapes a destruction burst by writing particle velocities directly. Initialize(body, target)
 * fires every particle from the target's surface point facing the body, and UpdateParticles then
 * pulls them back toward the target each frame. Initialize(body) fires a one-off spray carried
 * along by the body's motion. Reset clears the target so the per-frame pull stops.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public class DestructionParticleManipulator : ParticleManipulator
    {
        private SimpleBody target;

        private float timeSinceInitialize;

        public virtual void Initialize(SimpleBody body, SimpleBody target)
        {
            this.target = target;

            // Fills every slot first so that GetParticles below returns maxParticles live
            // particles to rewrite.
            particleSystem.Emit(particleSystem.maxParticles);

            Enabled = true;

            timeSinceInitialize = 0f;

            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.maxParticles];
            particleSystem.GetParticles(particles);

            Vector3 relativeVelocity = body.Velocity - target.Velocity;
            
            Vector3 posDir = (body.transform.position - target.transform.position);
            // Half the x scale is used as the target's radius. When body and target are the same
            // object, posDir is zero, its normalized form is zero, and the point is the target's
            // centre.
            Vector3 collisionPoint = target.transform.position + target.transform.localScale.x * 0.5f * posDir.normalized;

            // Example: relative speed 2 times a random factor of 1 gives 2. That is clamped up to
            // 3, scaled by 0.5..1 to 1.5..3, and becomes 3..6 for a body of scale 2.
            for (int i = 0; i < particles.Length; ++i)
            {
                //Random direction.
                Vector2 randDirNorm = Random.insideUnitCircle.normalized;
                // The z of -0.25 becomes a component along posDir, a quarter of the sideways part,
                // once Vector3.back is rotated onto posDir.
                Vector3 randDirImpact = new Vector3(randDirNorm.x, randDirNorm.y, -0.25f);
                
                //Rotate the random direction toward the collision direction. Mix the random direction in to keep it looking random.
                Vector3 normalizedDir = Quaternion.FromToRotation(Vector3.back, posDir) * randDirImpact;
                
                //Magnitude of collision impact.
                float magImpact = Random.Range(0.25f, 4f) * relativeVelocity.magnitude;
                
                //Clamp magnitude
                magImpact = Mathf.Clamp(magImpact, 3f, 8f) * Random.Range(0.5f, 1f);
                
                //Scale by body size.
                magImpact *= (body.transform.localScale.x);

                //Set the particle velocity.
                //If this is a single direction explosion, we wont use the collision direction We also want to emit on the unit sphere and then emit the particles out. 
                if (body == target)
                {
                    // Self-destruction ignores posDir and scatters evenly in all directions. Both
                    // cases add 60 to 100 percent of the target's velocity so the cloud travels
                    // with it.
                    particles[i].velocity = (Random.onUnitSphere * magImpact + target.Velocity*Random.Range(0.6f, 1f));
                }
                else
                {
                    particles[i].velocity = (normalizedDir * magImpact + target.Velocity * Random.Range(.6f, 1f));                    
                }
                

                // Every particle starts at the same point; only the velocities spread them apart.
                particles[i].position = collisionPoint;
            }

            particleSystem.SetParticles(particles, particles.Length);
        }

        public virtual void Initialize(SimpleBody body)
        {
            particleSystem.Emit(particleSystem.maxParticles);

            // This overload leaves target as it was and sets no position, so particles stay where
            // Emit placed them.
            Enabled = false;

            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.maxParticles];
            particleSystem.GetParticles(particles);

            // Each velocity is a random unit vector plus the body's velocity times 0.8..1 times
            // mass/10000. A body of mass 10000 moving at (5,0,0) adds about (4..5,0,0).
            for (int i = 0; i < particles.Length; ++i)
            {
                //Magnitude of collision impact.
                particles[i].velocity = (Random.onUnitSphere + body.Velocity * Random.Range(0.8f, 1f) * body.Mass / 10000f);
            }

            particleSystem.SetParticles(particles, particles.Length);
        }

        public void Reset()
        {
            target = null;

            Enabled = false;

            timeSinceInitialize = 0f;
        }

        //Update the particles in the Particle System.
        protected override void UpdateParticles(ParticleSystem.Particle[] particles, int particleCount)
        {
            // With no target, after Reset or before any two-body Initialize, particles keep the
            // motion they already have.
            if (target == null)
                return;

            float velocityScale = 1f;

            Bootstrap bootstrap = Bootstrap.GetInstance();

            for (int i = 0; i < particleCount; ++i)
            {
                Vector3 posDir = (target.transform.position - particles[i].position);

                // Each particle is treated as unit mass. The gravitational result toward the
                // target, times frame time, is added to its velocity.
                particles[i].velocity = particles[i].velocity + Time.deltaTime*velocityScale*bootstrap.Game.Physics.CalculateGravitationalForce
                                        (1f, particles[i].position, target.Mass, target.transform.position);

                // Capture waits 0.5 seconds. In the self-destruction case particles start at the
                // target's centre, inside its radius, and would otherwise be captured on the first
                // frame.
                if (timeSinceInitialize > 0.5f)
                {
                    if (posDir.magnitude < target.transform.localScale.x * 0.5f)
                    {
                        // A captured particle is parked at the target's centre with zero velocity
                        // and a fully transparent colour, which hides it without removing it.
                        particles[i].velocity = Vector3.zero;

                        particles[i].position = target.transform.position;

                        particles[i].startColor = new Color(0f, 0f, 0f, 0f);
                    }
                }
            }

            // This advances after the loop, so the check above sees the time up to the previous
            // frame.
            timeSinceInitialize += Time.deltaTime;
        }
    }
}
