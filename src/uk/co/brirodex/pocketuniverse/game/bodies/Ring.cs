/*
 * Draws a ring from a two-colour array and an integer seed. Awake collects the child mesh
 * renderers and particle systems and runs a first simulation. Setting Colors writes both colours
 * and a seeded radius into every child material, then resimulates the particles. The same seed
 * always gives the same radius and particle layout. Colors should only be set after Awake has
 * filled the renderer list.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class Ring.
    /// </summary>
    public class Ring : MonoBehaviour
    {
        #region Private Fields

        /// <summary>
        /// The renderers
        /// </summary>
        private MeshRenderer[] renderers;
        /// <summary>
        /// The particle system
        /// </summary>
        private ParticleSystem particleSystem;
        /// <summary>
        /// The particle systems
        /// </summary>
        private ParticleSystem[] particleSystems;
        /// <summary>
        /// The seed
        /// </summary>
        public int Seed;
        /// <summary>
        /// The colors
        /// </summary>
        private ColorArray colors;

        /// <summary>
        /// Gets or sets the colors.
        /// </summary>
        /// <value>The colors.</value>
        public ColorArray Colors
        {
            get
            {
                return colors;
            }
            set
            {
                colors = value;
                // The value is stored even when it is rejected. A null array, or one without
                // exactly two colours, leaves the materials and particles as they were.
                if (colors == null || colors.Colors.Length != 2)
                {
                    return;
                }
                foreach (var rendr in renderers)
                {
                    rendr.material.SetColor("_Color", colors.Colors[0]);
                    rendr.material.SetColor("_AltColor", colors.Colors[1]);
                    // The generator is re-seeded before each draw, so every renderer gets the same
                    // radius in [0.25, 0.4] for a given Seed. This also resets Unity's shared
                    // random state.
                    Random.InitState(Seed);
                    rendr.material.SetFloat("_Radius", Random.Range(0.25f, 0.4f));
                }
                Resimulate();
            }
        }

        #endregion Private Fields

        #region Private Methods

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        private void Awake()
        {
            renderers = GetComponentsInChildren<MeshRenderer>();
            // The single system found first is the one that is played and simulated. The full
            // array is used only to give every system the seed.
            particleSystem = GetComponentInChildren<ParticleSystem>();
            particleSystems = GetComponentsInChildren<ParticleSystem>();
            Resimulate();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Resimulates this instance.
        /// </summary>
        public void Resimulate()
        {
            foreach (var p in particleSystems)
            {
                // The seed is cast to uint, so a negative Seed wraps to a large value but stays
                // reproducible.
                p.randomSeed = (uint)Seed;
            }
            // The system plays, is advanced two seconds at once, then paused. The ring shows a
            // fixed, already-filled snapshot rather than animating.
            particleSystem.Play();
            particleSystem.Simulate(2f);
            particleSystem.Pause();
        }

        #endregion Public Methods
    }
}
