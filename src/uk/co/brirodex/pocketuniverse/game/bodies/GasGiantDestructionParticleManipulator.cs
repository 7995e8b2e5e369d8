/*
 * Runs the base burst setup, then recolours every particle along the gas giant's gradient at half
 * alpha.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public class GasGiantDestructionParticleManipulator : DestructionParticleManipulator
    {
        public override void Initialize(SimpleBody body, SimpleBody target)
        {
            base.Initialize(body, target);

            SetParticlesColor(body);
        }

        public override void Initialize(SimpleBody body)
        {
            base.Initialize(body);

            SetParticlesColor(body);
        }

        private void SetParticlesColor(SimpleBody body)
        {
            // This is a direct cast, so the body must use a GasGiantAppearanceController or it
            // throws InvalidCastException.
            GasGiantAppearanceController gasGiantAppearanceController = (GasGiantAppearanceController) body.AppearanceController;

            CustomOpaqueGradient gradient = gasGiantAppearanceController.Gradient;

            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.maxParticles];
            particleSystem.GetParticles(particles);

            for (int i = 0; i < particles.Length; ++i)
            {
                // Particle i samples the gradient at i/count. With 100 particles, particle 50
                // samples 0.5 and the last one samples 0.99.
                particles[i].startColor = gradient.Evaluate(((float) i)/((float) particles.Length)).SetA(0.5f);
            }

            particleSystem.SetParticles(particles, particles.Length);
        }
    }
}
