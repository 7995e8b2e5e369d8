using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class Nebula.
    /// </summary>
    public class Nebula : ParticleManipulator
    {
        #region Private Fields

        /// <summary>
        /// The nebulas
        /// </summary>
        private static List<Nebula> nebulas;

        /// <summary>
        /// The is destroyed
        /// </summary>
        public bool IsDestroyed;
        /// <summary>
        /// The body
        /// </summary>
        private SimpleBody body;
        /// <summary>
        /// The lifetime
        /// </summary>
        private float lifetime;

        #endregion Private Fields

        #region Private Properties

        /// <summary>
        /// Gets the list of active nebulas, creating it on first use.
        /// </summary>
        /// <value>The nebulas.</value>
        private static List<Nebula> Nebulas
        {
            get
            {
                if (nebulas == null)
                {
                    nebulas = new List<Nebula>();
                }
                return nebulas;
            }
        }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Emits the nebula.
        /// </summary>
        /// <param name="body">The body.</param>
        public void EmitNebula(SimpleBody body)
        {
            // At most three nebulae exist; adding a fourth destroys the oldest.
            Nebulas.Add(this);
            if (Nebulas.Count > 3)
            {
                Nebula oldest = Nebulas[0];
                Nebulas.Remove(oldest);
                Destroy(oldest.gameObject);
            }
            this.body = body;
            // A nebula lives for 60 seconds before it begins fading.
            lifetime = 60f;
            StartCoroutine(EmitNebulaSequence());
        }
        /// <summary>
        /// Removes the particles.
        /// </summary>
        /// <param name="count">The count.</param>
        public void RemoveParticles(int count)
        {
            var particles = new ParticleSystem.Particle[particleSystem.maxParticles];
            int currentCount = particleSystem.GetParticles(particles);
            // Absorbed particles are dropped from the end of the array; once 20 or fewer would
            // remain, the nebula fades out and is destroyed instead.
            if (currentCount - count > 20)
            {
                particleSystem.SetParticles(particles, currentCount - count);
            }
            else
            {
                particleSystem.Play(true);
                StartCoroutine(DestroyWhenAllParticlesAreGone());
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Updates the particles.
        /// </summary>
        /// <param name="particles">The particles.</param>
        /// <param name="particleCount">The particle count.</param>
        protected override void UpdateParticles(ParticleSystem.Particle[] particles, int particleCount)
        {
        }

        /// <summary>
        /// Counts down the lifetime and starts fading the nebula once it expires.
        /// </summary>
        protected override void OnUpdate()
        {
            // The lifetime only counts down after EmitNebula has set a body.
            if (body != null)
            {
                lifetime -= Time.deltaTime;
                // IsDestroyed keeps the fade coroutine from starting more than once.
                if (lifetime < 0f && !IsDestroyed)
                {
                    IsDestroyed = true;
                    StartCoroutine(DestroyWhenEmpty());
                }
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Plays the nebula emission for a while and then pauses it.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator EmitNebulaSequence()
        {
            particleSystem.Play();
            // Emission runs for 8 seconds, then the system pauses to freeze the cloud in place.
            yield return new WaitForSeconds(8f);
            particleSystem.Pause();
        }

        /// <summary>
        /// Called when a collider enters the nebula.
        /// </summary>
        /// <param name="collider">The collider.</param>
        private void OnTriggerEnter(Collider collider)
        {
            // Only planets absorb a nebula; every other collider is ignored.
            var handler = collider.GetComponent<PlanetEventHandler>();
            if (handler == null)
            {
                return;
            }
            handler.StartAbsorbingNebula(this);
        }

        /// <summary>
        /// Called when a collider leaves the nebula.
        /// </summary>
        /// <param name="collider">The collider.</param>
        private void OnTriggerExit(Collider collider)
        {
            var handler = collider.GetComponent<PlanetEventHandler>();
            if (handler == null)
            {
                return;
            }
            handler.StopAbsorbingNebula();
        }

        /// <summary>
        /// Destroys the when all particles are gone.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator DestroyWhenAllParticlesAreGone()
        {
            while (particleSystem.IsAlive(true))
            {
                yield return new WaitForEndOfFrame();
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// Called when the object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            // Removal here keeps the shared list free of destroyed nebulae, however they were
            // destroyed.
            Nebulas.Remove(this);
        }

        /// <summary>
        /// Destroys the when empty.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator DestroyWhenEmpty()
        {
            // Resuming the paused system lets the existing particles finish their lifetimes so the
            // cloud fades before the object is destroyed.
            particleSystem.Play();
            while (particleSystem.IsAlive(true))
            {
                yield return new WaitForEndOfFrame();
            }
            Destroy(gameObject);
        }

        #endregion Private Methods
    }
}
