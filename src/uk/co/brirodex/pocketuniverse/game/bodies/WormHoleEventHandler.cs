using System.Collections.Generic;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class WormHoleEventHandler.
    /// </summary>
    public class WormHoleEventHandler : BodyEventHandler
    {
        #region Private Fields

        /// <summary>
        /// The handlers
        /// </summary>
        private static List<WormHoleEventHandler> handlers;
        /// <summary>
        /// The time since warp
        /// </summary>
        private float timeSinceWarp;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WormHoleEventHandler"/> class.
        /// </summary>
        public WormHoleEventHandler()
        {
            // Every instance registers in a shared static list used to find the exit wormhole.
            if (handlers == null)
            {
                handlers = new List<WormHoleEventHandler>();
            }
            handlers.Add(this);
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Called when this body's trigger collider collides with another body's trigger collider.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        protected override void OnCollide(SimpleBody body1, SimpleBody body2)
        {
            // Wormhole pairs never warp each other, and a wormhole that has just been exited
            // ignores bodies for half a second so they are not sent straight back.
            if (body2.Type == SimpleBody.BodyType.WormHole || timeSinceWarp < 0.5f)
            {
                return;
            }
            WormHoleEventHandler closest = null;
            float closestDistance = float.MaxValue;
            foreach (var h in handlers)
            {
                // Only launched wormholes other than this one can be exits; the nearest one is
                // chosen.
                if (h != null && h != this && h.Body.IsLaunched)
                {
                    float distance;
                    distance = (h.transform.position - body1.transform.position).magnitude;
                    if (distance < closestDistance)
                    {
                        closest = h;
                        closestDistance = distance;
                    }
                }
            }
            if (closest == null)
            {
                return;
            }
            // The body keeps its offset from the wormhole, mirrored around the exit: 1 unit right
            // of the entrance puts it 1 unit left of the exit.
            body2.Position = closest.transform.position - (body2.transform.position - body1.transform.position);
            closest.timeSinceWarp = 0;
            var trail = body2.GetComponent<BodyTrail>();
            if (trail != null)
            {
                // The trail is cleared so no line is drawn across the jump.
                trail.Trail.Clear();
            }
            body1.PlayAudioClip(Bootstrap.GetInstance().Audio.WormholeSound);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Called when the object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            handlers.Remove(this);
        }

        /// <summary>
        /// Updates the object with the elapsed frame time.
        /// </summary>
        private void Update()
        {
            timeSinceWarp += Time.deltaTime;
        }

        #endregion Private Methods
    }
}
