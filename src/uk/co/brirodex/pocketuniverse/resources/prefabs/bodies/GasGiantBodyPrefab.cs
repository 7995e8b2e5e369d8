/*
 * Creates gas giants by forwarding this prefab's inherited settings, its layer settings, the gas
 * giant palette and random values to the shared gas giant generator, either through a callback or
 * as an immediate return. The seed is drawn first into a local and passed explicitly. The global
 * generator is not reseeded, so the later random draws do not follow from that seed.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public class GasGiantBodyPrefab : ColoredBodyPrefab
    {
        /// <summary>
        /// Layers follows the same pattern as the inherited modifiers: an enabled flag, an edit
        /// flag and the value itself, all passed straight to the generator.
        /// </summary>
        public bool LayersModifierEnabled;
        public bool LayersEditModifierEnabled;
        public int Layers;

        public override void Generate(UnityAction<SimpleBody> callback)
        {
            // DefaultGasGiantColors needs at least one entry, because its first element is used as
            // the starting palette.
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;
            // The integer Range overload excludes its upper bound, so the seed is never
            // int.MaxValue.
            int seed = Random.Range(int.MinValue, int.MaxValue);

            BodyGenerator.GenerateGasGiantAsync(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                SimpleBody.BodyType.GasGiant, SimpleBody.BodySubType.None,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.DefaultGasGiantColors, constants.DefaultGasGiantColors[0],
                ColorModifierEnabled, ColorEditModifierEnabled, LayersModifierEnabled, Layers, LayersEditModifierEnabled, Random.Range(0.2f, 1f),
                Random.Range(0.5f, 1f), Random.Range(0.4f, 0.6f), seed, RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled, callback);
        }

        public override SimpleBody GenerateImmediately()
        {
            ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;
            // Drawn the same way as in Generate; both methods must keep identical arguments to
            // produce gas giants from the same ranges.
            int seed = Random.Range(int.MinValue, int.MaxValue);

            return BodyGeneratorImmediate.GenerateGasGiant(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                SimpleBody.BodyType.GasGiant, SimpleBody.BodySubType.None,
                MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                constants.DefaultGasGiantColors, constants.DefaultGasGiantColors[0],
                ColorModifierEnabled, ColorEditModifierEnabled, LayersModifierEnabled, Layers, LayersEditModifierEnabled, Random.Range(0.2f, 1f),
                Random.Range(0.5f, 1f), Random.Range(0.4f, 0.6f), seed, RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
