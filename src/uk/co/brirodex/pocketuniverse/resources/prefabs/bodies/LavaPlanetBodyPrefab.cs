/*
 * Creates lava-subtype planets whose base palette is picked from the combined planet palettes.
 * Each method draws a seed, uses it for the palette pick and passes it to the generator. Unlike
 * the ice planet prefab, it does not reseed Unity's global generator, so the later Random.Range
 * draws continue from the global state rather than from that seed. Generate delivers the body
 * through a callback, while GenerateImmediately returns it directly.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public class LavaPlanetBodyPrefab : ColoredBodyPrefab
    {
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            // The integer Range overload excludes its upper bound, so the seed is never
            // int.MaxValue.
            int generatedSeed = Random.Range(int.MinValue, int.MaxValue);

            // Relies on ConstantsContainer.Awake having filled AllDefaultPlanetColors; here the
            // pick is given the drawn seed instead of the -1 that the ice planet prefab passes.
            ColorArray selectedColorArray = constants.AllDefaultPlanetColors.Random(generatedSeed);

            // Apart from the subtype and the palette source, the ranges set lava planets apart:
            // the white color's alpha is drawn from 0..0.1 and the last float draw from
            // 1500..2000.
            BodyGenerator.GeneratePlanetAsync(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Lava,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.AllDefaultPlanetColors, selectedColorArray,
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0.4f, 0.9f), Random.Range(0.7f, 0.9f),
                new Color(1f, 1f, 1f, Random.Range(0f, 0.1f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(1500f, 2000f), 5f, 1f, generatedSeed, RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled, callback);
        }

        public override SimpleBody GenerateImmediately()
        {
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            int generatedSeed = Random.Range(int.MinValue, int.MaxValue);

            ColorArray selectedColorArray = constants.AllDefaultPlanetColors.Random(generatedSeed);

            // Keep these arguments identical to Generate's so that both paths produce the same
            // kind of lava planet.
            return BodyGeneratorImmediate.GeneratePlanet(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Lava,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.AllDefaultPlanetColors, selectedColorArray,
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0.4f, 0.9f), Random.Range(0.7f, 0.9f), 
                new Color(1f, 1f, 1f, Random.Range(0f, 0.1f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(1500f, 2000f), 5f, 1f, generatedSeed, RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
