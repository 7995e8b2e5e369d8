using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class MeteorBody.
    /// </summary>
    public class MeteorBody : SimpleBody
    {
        #region Public Methods

        /// <summary>
        /// Called when this body is launched by a launcher.
        /// </summary>
        public override void OnLaunch()
        {
            // The meteor's particles are cleared and restarted so the launch starts with a fresh
            // trail.
            base.OnLaunch();
            ((MeteorAppearanceController)AppearanceController).Particles.Clear();
            ((MeteorAppearanceController)AppearanceController).Particles.Play();
        }

        #endregion Public Methods
    }
}
