/*
 * Creates desert-subtype planets by forwarding this prefab's inherited modifier settings, the
 * desert palette and random values to the shared planet generator, either asynchronously through a
 * callback or immediately as a return value. Compared with the alien prefab, only the subtype, the
 * palette and the random ranges differ. For example, the draw that alien planets take from
 * -100..800 is taken from 200..800 here.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public class DesertPlanetBodyPrefab : ColoredBodyPrefab
    {
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            // DefaultDesertColors must be non-empty, because its first element is passed as the
            // starting palette.
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            // The random draws run left to right from Unity's global generator. The seed never
            // equals int.MaxValue, because the integer overload of Random.Range has an exclusive
            // upper bound.
            BodyGenerator.GeneratePlanetAsync(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Desert,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.DefaultDesertColors, constants.DefaultDesertColors[0],
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0f, 0.1f), Random.Range(0.6f, 0.8f),
                new Color(1f, 1f, 1f, Random.Range(0.65f, 0.8f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(200f, 800f), 5f, 1f, Random.Range(int.MinValue, int.MaxValue), RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled, callback);
        }

        public override SimpleBody GenerateImmediately()
        {
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            // Mirrors Generate's arguments so that both paths yield bodies from the same ranges;
            // keep the two in step when editing.
            return BodyGeneratorImmediate.GeneratePlanet(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Desert,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.DefaultDesertColors, constants.DefaultDesertColors[0],
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0f, 0.1f), Random.Range(0.6f, 0.8f),
                new Color(1f, 1f, 1f, Random.Range(0.65f, 0.8f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(200f, 800f), 5f, 1f, Random.Range(int.MinValue, int.MaxValue), RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
