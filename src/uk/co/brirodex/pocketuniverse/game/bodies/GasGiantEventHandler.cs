/*
 * Merges another body into a gas giant. The base merge gives the survivor the other body's mass,
 * heat and momentum, and a crater is added where the other body struck. If the other body is also
 * a gas giant, its look is blended in. The other body is destroyed last, and a sound sized by the
 * mass ratio plays on this handler's body.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.progress;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public class GasGiantEventHandler : BodyEventHandler
    {
        /// <summary>
        /// There is no reordering by mass: body1 is this handler's body, which the base class has
        /// already chosen to act. Types not in the switch get no merge or destruction, but the
        /// sound still plays.
        /// </summary>
        protected override void OnCollide(SimpleBody body1, SimpleBody body2)
        {
            SimpleBody body = body1;

            SimpleBody target = body2;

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
            }

            if (target.Mass <= body.Mass * 0.3333f)
            {
                Body.PlayAudioClip(Bootstrap.GetInstance().Audio.SmallExplosions.Random());
            }
            else
            {
                Body.PlayAudioClip(Bootstrap.GetInstance().Audio.LargeExplosions.Random());
            }
        }

        private void MeteorCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);

            AddCrater(body1, body2);

            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void MoonCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);

            AddCrater(body1, body2);

            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void PlanetCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);

            AddCrater(body1, body2);

            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void GasGiantCollision(SimpleBody body1, SimpleBody body2)
        {
            CalculateResultantProperties(body1, body2);

            AddCrater(body1, body2);

            GasGiantAppearanceController gasGiantAppearanceController = (GasGiantAppearanceController) body1.AppearanceController;

            // The merge above has already raised body1.Mass. So masses 100 and 50 blend at 50/135,
            // about 0.37, not 0.5.
            gasGiantAppearanceController.Blend((GasGiantBody)body1, (GasGiantBody)body2, body2.Mass/body1.Mass);

            body2.DestructionHandler.TriggerDestruction(body1);
        }

        private void AddCrater(SimpleBody body1, SimpleBody body2)
        {
            Vector3 posDir = (body2.transform.position - body1.transform.position);

            // The crater centre is on body1's surface facing body2. With body1 of scale 10 at the
            // origin and body2 of scale 2 at (20,0,0), it lands at (5,0,0) with a size ratio of
            // 0.2.
            Vector3 expPoi = (body1.transform.position + posDir.normalized*body1.transform.localScale.x*0.5f);

            float poiModifier = body2.transform.localScale.x/body1.transform.localScale.x;

            ((GasGiantAppearanceController) body1.AppearanceController).CreateCrater(expPoi, poiModifier, true);
        }
    }
}
