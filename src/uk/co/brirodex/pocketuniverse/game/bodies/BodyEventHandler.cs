/*
 * Detects trigger contacts between bodies and decides which of the two handlers acts, so a pair is
 * resolved from one side. The acting handler calls the subclass's OnCollide with its own body
 * first. Subclasses use CalculateResultantProperties as the shared merge that folds the other body
 * into the survivor. Heat from an impact is added one frame later through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using uk.co.brirodex.pocketuniverse.progress;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public abstract class BodyEventHandler : MonoBehaviour
    {
        /// <summary>
        /// Static, so this one switch turns off collision handling for every body at once.
        /// </summary>
        public static bool CollisionsEnabled = true;

        public SimpleBody Body;

        protected abstract void OnCollide(SimpleBody body1, SimpleBody body2);

        public void Initialize(SimpleBody body)
        {
            Body = body;
        }

        /// <summary>
        /// Forwards to the body, so Initialize must have run before this is read or written.
        /// </summary>
        public int CollisionCount
        {
            get
            {
                return Body.CollisionCount;
            }
            set
            {
                Body.CollisionCount = value;
            }
        }

        void OnTriggerEnter(Collider collider)
        {
            if (!CollisionsEnabled || Body == null)
                return;

            SimpleBody target = collider.gameObject.GetComponent<SimpleBody>();

            // If either side is already destroyed, this pair has already been resolved.
            if (target == null || target.DestructionHandler.IsDestroyed || Body.DestructionHandler.IsDestroyed)
                return;

            Bootstrap.GetInstance().Achievements.TriggerAchievement(AchievementKeys.CrashMeteors, true);

            SimpleBody largerBody = Body.Mass > target.Mass ? Body : target;

            SimpleBody smallerBody = Body.Mass > target.Mass ? target : Body;

            if (Bootstrap.GetInstance().Settings.TemperatureEnabled)
            {
                // Mathf.Lerp clamps the mass ratio to 0..1. For masses 10 and 40 the ratio is
                // 0.25, which adds 50000 to this handler's own body.
                float tempIncrease = Mathf.Lerp(0f, 200000f, smallerBody.Mass / largerBody.Mass);

                StartCoroutine(AdjustTemperatureAfterFrame(tempIncrease));
            }

            // Wormholes and satellites always act from their own side, and two wormholes would
            // each call OnCollide. Only the branches after these two add to TotalCollisions.
            if (Body.Type == SimpleBody.BodyType.WormHole || target.Type == SimpleBody.BodyType.WormHole)
            {
                if (Body.Type == SimpleBody.BodyType.WormHole)
                {
                    OnCollide(Body, target);
                }
            }
            else if (Body.Type == SimpleBody.BodyType.Satellite || target.Type == SimpleBody.BodyType.Satellite)
            {
                if (Body.Type == SimpleBody.BodyType.Satellite)
                {
                    OnCollide(Body, target);
                }
            }
            else if (Body.Type == target.Type)
            {
                // For bodies of the same type, the heavier body acts. On equal mass the
                // later-created body (larger CreatedAt) acts, and equal ticks leave the pair
                // unhandled.
                if (Body.Mass > target.Mass)
                {
                    OnCollide(Body, target);

                    GameModel gameModel = Bootstrap.GetInstance().Game.ActiveGameModel;

                    if (gameModel != null)
                        gameModel.TotalCollisions++;
                }
                else if (Body.Mass == target.Mass && Body.CreatedAt > target.CreatedAt)
                {
                    OnCollide(Body, target);

                    GameModel gameModel = Bootstrap.GetInstance().Game.ActiveGameModel;

                    if (gameModel != null)
                        gameModel.TotalCollisions++;
                }
            }
            else if (Body.Type > target.Type)
            {
                // For different types, the side with the higher BodyType value acts, so this
                // relies on the declared order of that enum.
                OnCollide(Body, target);

                GameModel gameModel = Bootstrap.GetInstance().Game.ActiveGameModel;

                if (gameModel != null)
                    gameModel.TotalCollisions++;
            }
        }

        IEnumerator AdjustTemperatureAfterFrame(float temperatureIncrease)
        {
            yield return new WaitForEndOfFrame();

            Body.Temperature += temperatureIncrease;
        }

        public void CalculateResultantProperties(SimpleBody body1, SimpleBody body2)
        {
            // Example with masses 100 and 50: the modifier is 0.5 and the new mass is 135.
            // Temperature becomes T1 + 0.5*T2; Lerp caps the modifier at 1 when body2 is heavier.
            // Velocity becomes (100*v1 + 50*v2)/135. Only body1 changes; destroying body2 is left
            // to the caller.
            float massModifier = body2.Mass / body1.Mass;

            float modifiedMass = body1.Mass + body2.Mass * 0.7f;

            float resultantDensity = Mathf.Lerp(body1.Density, body2.Density, massModifier / 2f);

            Vector3 resultantVelocity = (body1.Mass * body1.Velocity + body2.Mass * body2.Velocity) / modifiedMass;

            body1.Temperature = Mathf.Lerp(body1.Temperature, body2.Temperature + body1.Temperature, massModifier);
            body1.Mass = modifiedMass;

            // A position-locked body keeps its velocity but still takes the new mass and
            // temperature.
            if (!body1.IsPositionLocked)
            {
                body1.Velocity = resultantVelocity;
            }

            body1.AppearanceController.CalculateSize(1f);
        }
    }
}
