/*
 * Builds swamp planets from the template. Both methods pass the template's mass, density,
 * position-lock, spin, ring-colour and repulsive-gravity settings to the planet generator, one
 * async and one immediate. They add swamp-specific values: the default swamp palette with its
 * first entry as the starting colour, a sea level from 0.4 to 0.8, atmosphere thickness from 0.8
 * to 0.9, white clouds with alpha from 0.6 to 0.9, temperature 150, and a fresh random seed. Each
 * call draws new random values, so every pooled swamp planet looks different.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    /// <summary>
    /// Type and subtype are fixed here as Planet and Swamp; the template's own Type and SubType
    /// fields are not read.
    /// </summary>
    public class SwampPlanetBodyPrefab : ColoredBodyPrefab
    {
        /// <summary>
        /// Returns at once and gives the planet to the callback later. The pool uses this path for
        /// its background refills.
        /// </summary>
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            // Read once and used for the palette. The lava and ice colours are read again through
            // Bootstrap in the call itself.
            ConstantsContainer Constants = Bootstrap.GetInstance().Resources.Constants;

            // Unity's float Random.Range includes both ends, so a sea level of exactly 0.4 or 0.8
            // is possible. Unlike the star template, this does not reseed the global generator;
            // the seed is drawn separately and passed as an argument.
            BodyGenerator.GeneratePlanetAsync(
                DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                type:SimpleBody.BodyType.Planet, subType:SimpleBody.BodySubType.Swamp,
                massModifierEnabled:MassModifierEnabled, mass:Mass,
                massEditModifierEnabled:MassEditModifierEnabled,
                densityModifierEnabled:DensityModifierEnabled, density:Density,
                densityEditModifierEnabled:DensityEditModifierEnabled,
                positionLockedModifierEnabled:PositionLockedModifierEnabled,
                isPositionLocked:PositionLocked, positionLockedEditModifierEnabled:PositionLockedEditModifierEnabled,
                spinSpeedModifierEnabled:SpinSpeedModifierEnabled, spinSpeed:SpinSpeed,
                spinSpeedEditModifierEnabled:SpinSpeedEditModifierEnabled,
                spinAngleModifierEnabled:SpinAngleModifierEnabled, spinAngle:SpinAngle,
                spinAngleEditModifierEnabled:SpinAngleEditModifierEnabled,
                ringColorModifierEnabled:RingColorModifierEnabled, ringColor:RingColor,
                ringColorEditModifierEnabled:RingColorEditModifierEnabled,
                colors:Constants.DefaultSwampColors, color:Constants.DefaultSwampColors[0],
                colorModifierEnabled:ColorModifierEnabled,
                colorEditModifierEnabled:ColorEditModifierEnabled,
                seaLevel:Random.Range(0.4f, 0.8f), atmosphereThickness:Random.Range(0.8f, 0.9f),
                cloudColor:new Color(1f, 1f, 1f, Random.Range(0.6f, 0.9f)),
                lavaColor:Bootstrap.GetInstance().Resources.Constants.DefaultLavaColor,
                iceColor:Bootstrap.GetInstance().Resources.Constants.DefaultIceColor,
                temperature: 150f, bumpStrength:5f, iceCapStrength: 1f, seed: Random.Range(Int32.MinValue, Int32.MaxValue)
                , repulsiveGravityModifierEnabled: RepulsiveGravityModifierEnabled, isRepulsiveGravity: RepulsiveGravityEnabled, repulsiveGravityEditModifierEnabled: RepulsiveGravityEditModifierEnabled, callback: callback);
        }

        /// <summary>
        /// Passes the same named arguments as Generate but returns the planet directly. Pool.Peek
        /// uses it only when the pool is empty, so both lists must stay in step.
        /// </summary>
        public override SimpleBody GenerateImmediately()
        {
            // Same lookup as in Generate; the palette array must hold at least one entry or the
            // [0] index throws.
            ConstantsContainer Constants = Bootstrap.GetInstance().Resources.Constants;

            // Each random argument is drawn again here, so this planet is independent of any async
            // one.
            return BodyGeneratorImmediate.GeneratePlanet(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true,
                type: SimpleBody.BodyType.Planet, subType: SimpleBody.BodySubType.Swamp, 
                massModifierEnabled: MassModifierEnabled, mass: Mass, 
                massEditModifierEnabled: MassEditModifierEnabled, 
                densityModifierEnabled: DensityModifierEnabled, density: Density, 
                densityEditModifierEnabled: DensityEditModifierEnabled,
                positionLockedModifierEnabled: PositionLockedModifierEnabled,
                isPositionLocked: PositionLocked, positionLockedEditModifierEnabled: PositionLockedEditModifierEnabled, 
                spinSpeedModifierEnabled: SpinSpeedModifierEnabled, spinSpeed: SpinSpeed,
                spinSpeedEditModifierEnabled: SpinSpeedEditModifierEnabled,
                spinAngleModifierEnabled: SpinAngleModifierEnabled, spinAngle: SpinAngle,
                spinAngleEditModifierEnabled: SpinAngleEditModifierEnabled, ringColorModifierEnabled: RingColorModifierEnabled, 
                ringColor: RingColor, ringColorEditModifierEnabled: RingColorEditModifierEnabled,
                colors: Constants.DefaultSwampColors, color: Constants.DefaultSwampColors[0], 
                colorModifierEnabled: ColorModifierEnabled, colorEditModifierEnabled: ColorEditModifierEnabled,
                seaLevel: Random.Range(0.4f, 0.8f), 
                atmosphereThickness: Random.Range(0.8f, 0.9f),
                cloudColor: new Color(1f, 1f, 1f, Random.Range(0.6f, 0.9f)), 
                lavaColor: Bootstrap.GetInstance().Resources.Constants.DefaultLavaColor,
                iceColor: Bootstrap.GetInstance().Resources.Constants.DefaultIceColor, 
                temperature: 150f, bumpStrength: 5f, iceCapStrength: 1f, seed: Random.Range(Int32.MinValue, Int32.MaxValue),
                repulsiveGravityModifierEnabled: RepulsiveGravityModifierEnabled, isRepulsiveGravity: RepulsiveGravityEnabled, repulsiveGravityEditModifierEnabled: RepulsiveGravityEditModifierEnabled);
        }
    }
}
