using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class StandardEventHandler.
    /// </summary>
    public class StandardEventHandler : BodyEventHandler
    {
        /// <summary>
        /// Called when this body's trigger collider collides with another body's trigger collider.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        protected override void OnCollide(SimpleBody body1, SimpleBody body2)
        {
            // On equal mass body1 stays the larger.
            var larger = body1;
            var smaller = body2;
            if (body2.Mass > body1.Mass)
            {
                larger = body2;
                smaller = body1;
            }
            // The less massive body is destroyed and absorbed into the more massive one.
            smaller.DestructionHandler.TriggerDestruction(larger);
            // A small explosion plays only when the destroyed body has at most a third of the
            // survivor's mass.
            if (smaller.Mass <= larger.Mass * 0.3333f)
            {
                smaller.PlayAudioClip(Bootstrap.GetInstance().Audio.SmallExplosions.Random());
            }
            else
            {
                smaller.PlayAudioClip(Bootstrap.GetInstance().Audio.LargeExplosions.Random());
            }
        }
    }
}
