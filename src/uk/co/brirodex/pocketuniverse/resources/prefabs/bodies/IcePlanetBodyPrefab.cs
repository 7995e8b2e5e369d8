/*
 * Creates ice-subtype planets whose base palette is picked from the combined planet palettes
 * rather than from a single ice palette. Each method draws a seed, reseeds Unity's global
 * generator with it, picks the palette and then draws the remaining random values, so the
 * Random.Range draws that follow depend on that seed. The same seed is then handed to the
 * generator. Generate delivers the body through a callback, while GenerateImmediately returns it
 * directly.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public class IcePlanetBodyPrefab : ColoredBodyPrefab
    {
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            // The seed is drawn before the reseed, so it still varies between calls even though
            // the draws after the reseed follow from it.
            int generatedSeed = Random.Range(int.MinValue, int.MaxValue);
            Random.InitState(generatedSeed);

            // AllDefaultPlanetColors is filled in ConstantsContainer.Awake, so this must run after
            // that Awake; the pick happens after the reseed above.
            ColorArray selectedColorArray = constants.AllDefaultPlanetColors.Random(-1);

            // Arguments evaluate left to right, so the four Random.Range draws below occur in a
            // fixed order after the reseed.
            BodyGenerator.GeneratePlanetAsync(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ice,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.AllDefaultPlanetColors, selectedColorArray,
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0.4f, 0.9f), Random.Range(0.8f, 1f),
                new Color(1f, 1f, 1f, Random.Range(0.8f, 0.9f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(-200f, -50f), 5f, 1f, generatedSeed, RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled, callback);
        }

        public override SimpleBody GenerateImmediately()
        {
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

            int generatedSeed = Random.Range(int.MinValue, int.MaxValue);
            Random.InitState(generatedSeed);

            ColorArray selectedColorArray = constants.AllDefaultPlanetColors.Random(-1);

            // Uses the same seed, palette pick and ranges as Generate; only the delivery differs.
            return BodyGeneratorImmediate.GeneratePlanet(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ice,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.AllDefaultPlanetColors, selectedColorArray,
                ColorModifierEnabled, ColorEditModifierEnabled,
                Random.Range(0.4f, 0.9f), Random.Range(0.8f, 1f),
                new Color(1f, 1f, 1f, Random.Range(0.8f, 0.9f)), constants.DefaultLavaColor, constants.DefaultIceColor,
                Random.Range(-200f, -50f), 5f, 1f, generatedSeed, RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
