/*
 * Builds meteor bodies using the prefab's own Type and SubType rather than fixed ones. It passes
 * the editable mass, density, lock, spin, ring colour and repulsive gravity settings either to the
 * asynchronous generator, which reports through the callback, or to the synchronous one, which
 * returns the body. Unlike the coloured prefabs, it passes no palette. Both methods send the same
 * arguments and should change together.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class RockMeteorBodyPrefab : SimpleBodyPrefab
	{
		public override void Generate(UnityAction<SimpleBody> callback)
		{
			BodyGenerator.GenerateMeteorAsync(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), Type, SubType, 
			MassModifierEnabled, Mass, MassEditModifierEnabled, 
			DensityModifierEnabled, Density, DensityEditModifierEnabled, 
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled, 
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled, 
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled, 
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled, 
			UnityEngine.Random.Range(int.MinValue, int.MaxValue),
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled,
			callback);
		}

        public override SimpleBody GenerateImmediately()
        {
			// Each call draws a new random integer and a new generated name, so repeated calls
			// give distinct bodies.
			return BodyGeneratorImmediate.GenerateMeteor(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), Type, SubType,
			MassModifierEnabled, Mass, MassEditModifierEnabled,
			DensityModifierEnabled, Density, DensityEditModifierEnabled,
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled,
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
			UnityEngine.Random.Range(int.MinValue, int.MaxValue),
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
