/*
 * Creates alien-subtype planets by passing this prefab's inherited modifier settings, the alien
 * palette and several freshly drawn random values to the shared planet generator. Generate hands
 * the finished body to the callback through the asynchronous generator, while GenerateImmediately
 * builds the body and returns it in one call. Both methods pass the same argument list, so a
 * change to one should be mirrored in the other.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public class AlienPlanetBodyPrefab : ColoredBodyPrefab
    {
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            // DefaultAlienColors must hold at least one entry, since its first element is indexed
            // below as the starting palette.
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            // Arguments are evaluated left to right, so the Random.Range draws happen in the order
            // written and all come from Unity's global generator state at call time. The integer
            // draw excludes its upper bound, so the seed lies in [int.MinValue, int.MaxValue - 1].
            BodyGenerator.GeneratePlanetAsync(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Alien,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.DefaultAlienColors, constants.DefaultAlienColors[0],
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0.1f, 0.85f), Random.Range(0.8f, 0.9f),
                new Color(1f, 1f, 1f, Random.Range(0.3f, 1f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(-100f, 800f), 5f, 1f, Random.Range(int.MinValue, int.MaxValue), RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled, callback);
        }

        public override SimpleBody GenerateImmediately()
        {
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            // Uses the same values and ranges as Generate, but the body comes back directly
            // instead of through a callback.
            return BodyGeneratorImmediate.GeneratePlanet(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Alien,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.DefaultAlienColors, constants.DefaultAlienColors[0],
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0.1f, 0.85f), Random.Range(0.8f, 0.9f),
                new Color(1f, 1f, 1f, Random.Range(0.3f, 1f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(-100f, 800f), 5f, 1f, Random.Range(int.MinValue, int.MaxValue), RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
