/*
 * Handles collisions for a black hole body. Whichever of the two bodies is heavier absorbs the
 * other through the base class merge, and the lighter one is destroyed. A sound is then played on
 * the destroyed body. Every body type listed in the switch goes through the same
 * merge-then-destroy sequence; types not listed skip it but still get a sound.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.progress;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public class BlackHoleEventHandler : BodyEventHandler
    {
        /// <summary>
        /// The base class calls this with this handler's body first. The pair is reordered by mass
        /// so the heavier body survives; on equal mass, body1 stays the survivor.
        /// </summary>
        protected override void OnCollide(SimpleBody body1, SimpleBody body2)
        {
            SimpleBody body = body1;

            SimpleBody target = body2;

            if (body2.Mass > body1.Mass)
            {
                body = body2;
                target = body1;
            }

            // The case is picked from body2 as passed in, before the swap above. Every branch runs
            // the same merge and destruction on the reordered pair.
            switch (body2.Type)
            {
                case SimpleBody.BodyType.Meteor:
                    MeteorCollision(body, target);
                    break;
                case SimpleBody.BodyType.Moon:
                    MoonCollision(body, target);
                    break;
                case SimpleBody.BodyType.Planet:
                    PlanetCollision(body, target);
                    break;
                case SimpleBody.BodyType.GasGiant:
                    GasGiantCollision(body, target);
                    break;
                case SimpleBody.BodyType.Star:
                    StarCollision(body, target);
                    break;
                case SimpleBody.BodyType.BlackHole:
                    BlackHoleCollision(body, target);
                    break;
            }

            // The small clip plays only when the destroyed body is at most a third of the
            // survivor's mass and is not a star. For a survivor of mass 90 the limit is 29.997, so
            // a target of 29 gets a small explosion and a target of 30 gets a star explosion.
            if (target.Mass <= body.Mass * 0.3333f && target.GetComponent<StarBody>() == null)
            {
                target.PlayAudioClip(Bootstrap.GetInstance().Audio.SmallExplosions.Random());
            }
            else
            {
                target.PlayAudioClip(Bootstrap.GetInstance().Audio.StarExplosions.Random());
            }
        }

        private void MeteorCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void MoonCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void PlanetCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void GasGiantCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void StarCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void BlackHoleCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }
    }
}
