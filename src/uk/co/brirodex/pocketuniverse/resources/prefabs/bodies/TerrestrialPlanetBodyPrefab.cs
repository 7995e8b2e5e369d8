/*
 * Builds terrestrial planets from the template. Both methods send the template's physical settings
 * and modifier flags to the planet generator, one async and one immediate. They add terra-specific
 * values: the default terra palette with its first entry as the starting colour, a sea level from
 * 0.4 to 0.8, atmosphere thickness from 0.85 to 0.9, white clouds with alpha from 0.7 to 0.9,
 * temperature 150, and a random seed. The atmosphere and cloud ranges are narrower and higher than
 * the swamp ones; the rest matches the swamp template. Each call draws new random values, so every
 * pooled planet looks different.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    /// <summary>
    /// Type and subtype are fixed here as Planet and Terra, whatever the inspector sets in the base
    /// Type and SubType fields.
    /// </summary>
    public class TerrestrialPlanetBodyPrefab : ColoredBodyPrefab
    {
        /// <summary>
        /// Returns at once; the finished planet reaches the caller only through the callback. Pool
        /// refills from Initialize, Peek and Pop go through this path.
        /// </summary>
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            // Read once for the palette. The lava and ice colours are read again through Bootstrap
            // in the call itself.
            ConstantsContainer Constants = Bootstrap.GetInstance().Resources.Constants;

            // Float Random.Range includes both ends. The seed comes from the int overload, which
            // excludes Int32.MaxValue. The global generator is not reseeded here, unlike in the
            // star template.
            BodyGenerator.GeneratePlanetAsync(
                DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                type: SimpleBody.BodyType.Planet, subType: SimpleBody.BodySubType.Terra,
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
                colors: Constants.DefaultTerraColors, color: Constants.DefaultTerraColors[0],
                colorModifierEnabled: ColorModifierEnabled,
                colorEditModifierEnabled: ColorEditModifierEnabled, seaLevel: Random.Range(0.4f, 0.8f),
                atmosphereThickness: Random.Range(0.85f, 0.9f),
                cloudColor: new Color(1f, 1f, 1f, Random.Range(0.7f, 0.9f)),
                lavaColor: Bootstrap.GetInstance().Resources.Constants.DefaultLavaColor,
                iceColor: Bootstrap.GetInstance().Resources.Constants.DefaultIceColor,
                temperature: 150f, bumpStrength: 5f, iceCapStrength: 1f, seed: Random.Range(Int32.MinValue, Int32.MaxValue)
                , repulsiveGravityModifierEnabled: RepulsiveGravityModifierEnabled, isRepulsiveGravity: RepulsiveGravityEnabled, repulsiveGravityEditModifierEnabled: RepulsiveGravityEditModifierEnabled, callback: callback);
        }

        /// <summary>
        /// Sends the same named arguments as Generate but returns the planet synchronously.
        /// Pool.Peek calls it when the pool is empty, so both argument lists must stay identical.
        /// </summary>
        public override SimpleBody GenerateImmediately()
        {
            // The terra palette must hold at least one entry or the [0] index in the call throws.
            ConstantsContainer Constants = Bootstrap.GetInstance().Resources.Constants;

            // Every random value is drawn again here, so this planet does not match any planet
            // made by an earlier async call.
            return BodyGeneratorImmediate.GeneratePlanet(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                true,
                type: SimpleBody.BodyType.Planet, subType: SimpleBody.BodySubType.Terra,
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
                colors: Constants.DefaultTerraColors, color: Constants.DefaultTerraColors[0],
                colorModifierEnabled: ColorModifierEnabled,
                                colorEditModifierEnabled: ColorEditModifierEnabled,seaLevel: Random.Range(0.4f, 0.8f),
                atmosphereThickness: Random.Range(0.85f, 0.9f),
                cloudColor: new Color(1f, 1f, 1f, Random.Range(0.7f, 0.9f)),
                lavaColor: Bootstrap.GetInstance().Resources.Constants.DefaultLavaColor,
                iceColor: Bootstrap.GetInstance().Resources.Constants.DefaultIceColor,
                temperature: 150f, bumpStrength: 5f, iceCapStrength: 1f, seed: Random.Range(Int32.MinValue, Int32.MaxValue)
                , repulsiveGravityModifierEnabled: RepulsiveGravityModifierEnabled, isRepulsiveGravity: RepulsiveGravityEnabled, repulsiveGravityEditModifierEnabled: RepulsiveGravityEditModifierEnabled);
        }
    }
}
