/*
 * Builds star bodies from a template. ChoseColors maps SubType to one of four default palettes,
 * and its first entry becomes the starting color. Generate and GenerateImmediately then draw a
 * seed, reseed Unity's global random generator with it, and pass the template's values and
 * modifier flags to the async or the immediate star generator. Both calls pass identical arguments
 * in identical order, so a change to one needs the same change in the other.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public class StarBodyPrefab : ColoredBodyPrefab
    {
        public bool LightIntensityModifierEnabled = false;
        public bool LightIntensityEditModifierEnabled = false;
        public float LightIntensityModifier;

        public bool TemperatureModifierEnabled = false;
        public bool TemperatureEditModifierEnabled = false;
        public float Temperature;

        // Gets set on generation
        public GameObject[] Models;

        /// <summary>
        /// Gives its result to the callback instead of returning it. The pool relies on this when
        /// it refills in the background.
        /// </summary>
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            ColorArray[] colors = ChoseColors();

            // Random.Range with ints excludes the upper bound. After the seed is drawn, InitState
            // makes later Random draws in this generation follow the seed that is also passed to
            // the generator.
            int seed = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
            UnityEngine.Random.InitState(seed);
            // SubType must be yellow star, red giant, blue giant or white dwarf; otherwise colors
            // is null and this indexing throws.
            ColorArray color = colors[0];

            // The async path passes Mass*10 as the temperature argument, like the immediate path.
            BodyGenerator.GenerateStarAsync(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                SimpleBody.BodyType.Star, SubType, MassModifierEnabled, Mass, MassEditModifierEnabled,
                DensityModifierEnabled, Density, DensityEditModifierEnabled,
                PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled,
                SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                colors, color,
                ColorModifierEnabled, ColorEditModifierEnabled,
                LightIntensityModifierEnabled, LightIntensityModifier, LightIntensityEditModifierEnabled, TemperatureModifierEnabled, Mass*10
                , TemperatureEditModifierEnabled, seed, RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled, callback);
        }

        /// <summary>
        /// Runs the same steps synchronously and returns the finished body. Pool.Peek calls it when
        /// the pool is empty.
        /// </summary>
        public override SimpleBody GenerateImmediately()
        {
            ColorArray[] colors = ChoseColors();

            int seed = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
            UnityEngine.Random.InitState(seed);
            ColorArray color = colors[0];

            return BodyGeneratorImmediate.GenerateStar(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                SimpleBody.BodyType.Star, SubType,MassModifierEnabled, Mass, MassEditModifierEnabled,
                DensityModifierEnabled, Density, DensityEditModifierEnabled,
                PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled,
                SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                colors, color,
                ColorModifierEnabled, ColorEditModifierEnabled,
                LightIntensityModifierEnabled, LightIntensityModifier, LightIntensityEditModifierEnabled, TemperatureModifierEnabled, Mass*10
                , TemperatureEditModifierEnabled, seed, RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }

        /// <summary>
        /// Reads the palettes from the shared constants container on each call. Any subtype outside
        /// the four cases gets null.
        /// </summary>
        public ColorArray[] ChoseColors()
        {
            ConstantsContainer Constants = Bootstrap.GetInstance().Resources.Constants;
            ColorArray[] colors = null;
            switch (SubType)
            {
                case SimpleBody.BodySubType.YellowStar:
                    colors = Constants.DefaultYellowStarColors;
                    break;
                case SimpleBody.BodySubType.RedGiant:
                    colors = Constants.DefaultRedGiantColors;
                    break;
                case SimpleBody.BodySubType.BlueGiant:
                    colors = Constants.DefaultBlueGiantColors;
                    break;
                case SimpleBody.BodySubType.WhiteDwarf:
                    colors = Constants.DefaultWhiteDwarfColors;
                    break;
                default:
                    colors = null;
                    break;
            }
            return colors;
        }
    }
}
