/*
 * Manages supernova particle effects. A static list shared by all instances keeps at most three
 * alive at once by destroying the oldest when a new one wakes. Each effect follows its Target
 * while one is set and destroys itself once its particles finish.
 */
namespace uk.co.brirodex.pocketuniverse.game.bodies {

    using System.Collections.Generic;

    using UnityEngine;

    public class Supernova : MonoBehaviour {
        #region Private Static Fields

        /// <summary>
        /// Shared by every instance in order of Awake, so index 0 is always the oldest live effect.
        /// </summary>
        private static List<Supernova> supernovas;
        #endregion

        #region Public Fields

        public Transform Target;

        #endregion

        #region Private Fields

        private ParticleSystem particleSystem;
        #endregion

        #region Private Static Properties

        private static List<Supernova> Supernovas {
            get {
                if (supernovas == null) {
                    supernovas = new List<Supernova>();
                }

                return supernovas;
            }
        }

        #endregion

        #region Private Methods

        private void Awake () {
            this.particleSystem = this.GetComponent<ParticleSystem>();

            Supernova.Supernovas.Add(this);

            // When a fourth effect wakes, the oldest is removed from the list and destroyed, which
            // keeps the count at three.
            if (Supernova.Supernovas.Count > 3) {
                Supernova oldest = Supernova.Supernovas[0];

                Supernova.Supernovas.Remove(oldest);

                Destroy(oldest.gameObject);
            }
        }

        private void Update () {
            if (this.Target != null) {
                this.transform.position = this.Target.transform.position;
            }

            // Once the particle system is no longer alive, the effect removes itself from the
            // shared list before it is destroyed, so the list never holds a destroyed effect.
            if (!this.particleSystem.IsAlive()) {
                Supernova.Supernovas.Remove(this);
                Destroy(this.gameObject);
            }
        }

        #endregion

    }

}
