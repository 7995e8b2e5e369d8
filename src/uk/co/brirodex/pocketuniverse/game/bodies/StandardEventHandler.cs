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
            // The more massive body is called smaller and the less massive one larger; on equal
            // mass body1 stays smaller.
            var smaller = body1;
            var larger = body2;
            if (body2.Mass > body1.Mass)
            {
                smaller = body2;
                larger = body1;
            }
            // The less massive body is destroyed and absorbed into the more massive one.
            larger.DestructionHandler.TriggerDestruction(smaller);
            // A small explosion plays only when the destroyed body has at most a third of the
            // survivor's mass.
            if (larger.Mass <= smaller.Mass * 0.3333f)
            {
                larger.PlayAudioClip(Bootstrap.GetInstance().Audio.SmallExplosions.Random());
            }
            else
            {
                larger.PlayAudioClip(Bootstrap.GetInstance().Audio.LargeExplosions.Random());
            }
        }
    }
}
