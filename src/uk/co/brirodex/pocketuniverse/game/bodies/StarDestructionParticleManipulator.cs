using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class StarDestructionParticleManipulator.
    /// </summary>
    public class StarDestructionParticleManipulator : DestructionParticleManipulator
    {
        #region Public Methods

        /// <summary>
        /// Initializes the body that the particles will manipulate.
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="target">The target.</param>
        public override void Initialize(SimpleBody body, SimpleBody target)
        {
            base.Initialize(body, target);
            SetParticlesColor(body);
        }

        /// <summary>
        /// Initializes the body that the particles will manipulate.
        /// </summary>
        /// <param name="body">The body.</param>
        public override void Initialize(SimpleBody body)
        {
            base.Initialize(body);
            SetParticlesColor(body);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Sets the color of the particles.
        /// </summary>
        /// <param name="body">The body.</param>
        private void SetParticlesColor(SimpleBody body)
        {
            // Only valid for star bodies; the cast fails for any other appearance controller.
            var color = ((StarAppearanceController)body.AppearanceController).Color;
            // The buffer is sized to maxParticles, so all slots are written back, including ones
            // beyond the live particle count.
            var particles = new ParticleSystem.Particle[particleSystem.maxParticles];
            particleSystem.GetParticles(particles);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].startColor = color;
            }
            particleSystem.SetParticles(particles, particles.Length);
        }

        #endregion Private Methods
    }
}
