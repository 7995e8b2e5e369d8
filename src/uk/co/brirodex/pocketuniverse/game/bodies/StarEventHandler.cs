/*
 * Handles collisions against a star, with body1 as the star that absorbs and body2 as the other
 * body. Meteors, moons, planets and gas giants are merged into body1 and then destroyed toward it.
 * A star-star collision also decides which star survives, blends their colours and spawns a
 * nebula. It may also promote the survivor to another subtype according to its new mass. A sound
 * is chosen after every collision, including for body types the switch does not handle.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class StarEventHandler.
    /// </summary>
    public class StarEventHandler : BodyEventHandler
    {
        #region Protected Methods

        /// <summary>
        /// Called when this body's trigger collider collides with another body's trigger collider.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        protected override void OnCollide(SimpleBody body1, SimpleBody body2)
        {
            // The branch follows only body2's type. Any other type is not absorbed but still plays
            // a sound below.
            switch (body2.Type)
            {
                case SimpleBody.BodyType.Meteor:
                    MeteorCollision(body1, body2);
                    break;

                case SimpleBody.BodyType.Moon:
                    MoonCollision(body1, body2);
                    break;

                case SimpleBody.BodyType.Planet:
                    PlanetCollision(body1, body2);
                    break;

                case SimpleBody.BodyType.GasGiant:
                    GasGiantCollision(body1, body2);
                    break;

                case SimpleBody.BodyType.Star:
                    StarCollision(body1, body2);
                    break;
            }
            // A small explosion plays only when body2 is not a star and weighs at most a third of
            // body1. For 100 against 400, 100 ≤ 133.3, so it is small. Otherwise a star explosion
            // plays.
            if (body2.Mass <= body1.Mass * 0.3333f && body2.GetComponent<StarBody>() == null)
            {
                body2.PlayAudioClip(Bootstrap.GetInstance().Audio.SmallExplosions.Random());
            }
            else
            {
                body2.PlayAudioClip(Bootstrap.GetInstance().Audio.StarExplosions.Random());
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Meteors the collision.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        private void MeteorCollision(SimpleBody body1, SimpleBody body2)
        {
            // As in each non-star branch, properties are combined first and then body2's
            // destruction is started toward body1.
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        /// <summary>
        /// Moons the collision.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        private void MoonCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        /// <summary>
        /// Planets the collision.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        private void PlanetCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        /// <summary>
        /// Gases the giant collision.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        private void GasGiantCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
        }

        /// <summary>
        /// Stars the collision.
        /// </summary>
        /// <param name="body1">The body1.</param>
        /// <param name="body2">The body2.</param>
        private void StarCollision(SimpleBody body1, SimpleBody body2)
        {
            var first = body1;
            var second = body2;
            // When subtypes differ, the star with the higher subtype value becomes body1 and
            // survives. Equal subtypes keep the original roles.
            if (first.SubType != second.SubType)
            {
                body1 = first.SubType <= second.SubType ? second : first;
                body2 = first.SubType <= second.SubType ? first : second;
            }
            ((StarAppearanceController)body1.AppearanceController).Blend((StarBody)body1, (StarBody)body2, body2.Mass / body1.Mass);
            CalculateResultantProperties(body1, body2);
            body2.DestructionHandler.TriggerDestruction(body1);
            // The nebula is placed in the universe at the survivor's position, sized to 75% of the
            // absorbed star.
            var nebulaObject = Instantiate(Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.Nebula);
            nebulaObject.transform.SetParent(Bootstrap.GetInstance().Game.Universe, false);
            nebulaObject.transform.localPosition = body1.transform.localPosition;
            nebulaObject.transform.localScale = body2.transform.localScale * 0.75f;
            var nebula = nebulaObject.GetComponent<Nebula>();
            // The nebula is tied to the survivor, which starts its lifetime countdown.
            nebula.EmitNebula(body1);
            // After the merge, temperature is set equal to the combined mass.
            body1.Temperature = body1.Mass;
            // The white dwarf check stands apart from the chain below.
            if (body1.Mass > 10000 && body1.SubType == SimpleBody.BodySubType.WhiteDwarf)
            {
                BodyTransitions.TransformToBlackHole(body1);
            }
            // Only one promotion of the chain below can apply per collision. A yellow star at
            // 20000 becomes only a red giant this time, since the first two conditions test other
            // subtypes.
            if (body1.Mass > 15000 && body1.SubType == SimpleBody.BodySubType.BlueGiant)
            {
                BodyTransitions.TransformToWhiteDwarf(body1);
            }
            else if (body1.Mass > 7500 && body1.SubType == SimpleBody.BodySubType.RedGiant)
            {
                BodyTransitions.TransformToBlueGiant(body1);
            }
            else if (body1.Mass > 2500 && body1.SubType == SimpleBody.BodySubType.YellowStar)
            {
                BodyTransitions.TransformToRedGiant(body1);
            }
        }

        #endregion Private Methods
    }
}
