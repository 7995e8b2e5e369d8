/*
 * Builds tundra planets from the template. Both methods pass the template's physical settings and
 * modifier flags to the planet generator, one async and one immediate. They add tundra-specific
 * values: the default tundra palette with its first entry as the starting colour, a sea level from
 * 0.4 to 0.8, a thin atmosphere from 0.4 to 0.6, white clouds with alpha from 0.4 to 0.6, and a
 * random seed. Unlike the swamp and terra templates, temperature is not fixed at 150. It is drawn
 * from 0 to 100, so each planet gets its own value.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    /// <summary>
    /// Type and subtype are fixed as Planet and Tundra; the base Type and SubType fields set in the
    /// inspector are ignored here.
    /// </summary>
    public class TundraPlanetBodyPrefab : ColoredBodyPrefab
    {
        /// <summary>
        /// Returns at once and gives the planet to the callback later. The pool's Initialize, Peek
        /// and Pop refills use this path.
        /// </summary>
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            // Read once for the palette. The lava and ice colours are read again through Bootstrap
            // inside the call.
            ConstantsContainer Constants = Bootstrap.GetInstance().Resources.Constants;

            // Float Random.Range includes both ends, so temperature can be exactly 0 or 100. The
            // seed uses the int overload, which excludes Int32.MaxValue. The global generator is
            // not reseeded first.
            BodyGenerator.GeneratePlanetAsync(
                DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                true,
                type:SimpleBody.BodyType.Planet, subType:SimpleBody.BodySubType.Tundra,
                massModifierEnabled:MassModifierEnabled, mass:Mass,
                massEditModifierEnabled:MassEditModifierEnabled,
                densityModifierEnabled:DensityModifierEnabled, density:Density,
                densityEditModifierEnabled:DensityEditModifierEnabled,
                positionLockedModifierEnabled:PositionLockedModifierEnabled,
                isPositionLocked:PositionLocked, 
                positionLockedEditModifierEnabled:PositionLockedEditModifierEnabled,
                spinSpeedModifierEnabled:SpinSpeedModifierEnabled, spinSpeed:SpinSpeed,
                spinSpeedEditModifierEnabled:SpinSpeedEditModifierEnabled,
                spinAngleModifierEnabled:SpinAngleModifierEnabled, spinAngle:SpinAngle,
                spinAngleEditModifierEnabled:SpinAngleEditModifierEnabled,
                ringColorModifierEnabled:RingColorModifierEnabled, ringColor:RingColor,
                ringColorEditModifierEnabled:RingColorEditModifierEnabled,
                colors:Constants.DefaultTundraColors, color:Constants.DefaultTundraColors[0],
                colorModifierEnabled:ColorModifierEnabled,
                colorEditModifierEnabled:ColorEditModifierEnabled,
                seaLevel:Random.Range(0.4f, 0.8f),
                atmosphereThickness:Random.Range(0.4f, 0.6f),
                cloudColor: new Color(1f, 1f, 1f, Random.Range(0.4f, 0.6f)),
                lavaColor:Bootstrap.GetInstance().Resources.Constants.DefaultLavaColor,
                iceColor:Bootstrap.GetInstance().Resources.Constants.DefaultIceColor,
                temperature:Random.Range(0f, 100f), bumpStrength: 5f, iceCapStrength: 1f, seed:Random.Range(Int32.MinValue, Int32.MaxValue)
                , repulsiveGravityModifierEnabled: RepulsiveGravityModifierEnabled, isRepulsiveGravity: RepulsiveGravityEnabled, repulsiveGravityEditModifierEnabled: RepulsiveGravityEditModifierEnabled, callback: callback);
        }

        /// <summary>
        /// Passes the same named arguments as Generate but returns the planet directly. Pool.Peek
        /// uses it when the pool is empty, so the two lists must match.
        /// </summary>
        public override SimpleBody GenerateImmediately()
        {
            // The tundra palette needs at least one entry, or the [0] index in the call throws.
            ConstantsContainer Constants = Bootstrap.GetInstance().Resources.Constants;

            // All random values, temperature included, are drawn again, so this planet is
            // independent of any planet from the async path.
            return BodyGeneratorImmediate.GeneratePlanet(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                type: SimpleBody.BodyType.Planet, subType: SimpleBody.BodySubType.Tundra,
                massModifierEnabled: MassModifierEnabled, mass: Mass,
                               massEditModifierEnabled: MassEditModifierEnabled,
                densityModifierEnabled: DensityModifierEnabled, density: Density,
                densityEditModifierEnabled: DensityEditModifierEnabled,
                positionLockedModifierEnabled: PositionLockedModifierEnabled,
                isPositionLocked: PositionLocked, positionLockedEditModifierEnabled: PositionLockedEditModifierEnabled,
                spinSpeedModifierEnabled: SpinSpeedModifierEnabled, spinSpeed: SpinSpeed,
                spinSpeedEditModifierEnabled: SpinSpeedEditModifierEnabled,
                spinAngleModifierEnabled: SpinAngleModifierEnabled, spinAngle: SpinAngle,
                spinAngleEditModifierEnabled: SpinAngleEditModifierEnabled,
                ringColorModifierEnabled: RingColorModifierEnabled, ringColor: RingColor,
                ringColorEditModifierEnabled: RingColorEditModifierEnabled,
                colors: Constants.DefaultTundraColors, color: Constants.DefaultTundraColors[0],
                colorModifierEnabled: ColorModifierEnabled,
                colorEditModifierEnabled: ColorEditModifierEnabled,seaLevel: Random.Range(0.4f, 0.8f),
                atmosphereThickness: Random.Range(0.4f, 0.6f),
                cloudColor: new Color(1f, 1f, 1f, Random.Range(0.4f, 0.6f)),
                lavaColor: Bootstrap.GetInstance().Resources.Constants.DefaultLavaColor,
                iceColor: Bootstrap.GetInstance().Resources.Constants.DefaultIceColor,
                temperature: Random.Range(0f, 100f), bumpStrength: 5f, iceCapStrength: 1f, seed: Random.Range(Int32.MinValue, Int32.MaxValue)
                , repulsiveGravityModifierEnabled: RepulsiveGravityModifierEnabled, isRepulsiveGravity: RepulsiveGravityEnabled, repulsiveGravityEditModifierEnabled: RepulsiveGravityEditModifierEnabled);
        }
    }
}
