/*
 * Builds moon bodies by passing this prefab's mass, density, position lock, spin, ring colour and
 * repulsive gravity settings, with the moon colour palette from the shared constants, to the body
 * generators. Generate uses the asynchronous generator and receives the body through the callback.
 * GenerateImmediately uses the synchronous generator and returns the body. Both pass the same
 * argument list, so a change to one call should be copied to the other to keep both paths building
 * the same kind of moon.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class MoonBodyPrefab : ColoredBodyPrefab
	{
		public override void Generate(UnityAction<SimpleBody> callback)
		{
			ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

			// The first palette entry is passed as the starting colour, so DefaultMoonColors must
			// hold at least one colour or this line throws before generation starts. Random values
			// are drawn afresh on each call. Unity's integer Random.Range excludes its upper
			// bound, so the integer draw covers int.MinValue up to int.MaxValue minus one.
			BodyGenerator.GenerateMoonAsync(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None, 
			MassModifierEnabled, Mass, MassEditModifierEnabled, 
			DensityModifierEnabled, Density, DensityEditModifierEnabled, 
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled, 
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled, 
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled, 
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
			constants.DefaultMoonColors, constants.DefaultMoonColors[0], ColorModifierEnabled, ColorEditModifierEnabled, 0, 0, new Color(1, 1, 1, 0), constants.DefaultLavaColor, constants.DefaultIceColor,
			UnityEngine.Random.Range(0f, 800f), 2f, 0f,
			UnityEngine.Random.Range(int.MinValue, int.MaxValue),
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled,
			callback);
		}

        public override SimpleBody GenerateImmediately()
        {
			ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

			return BodyGeneratorImmediate.GenerateMoon(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), SimpleBody.BodyType.Moon, SimpleBody.BodySubType.None,
			MassModifierEnabled, Mass, MassEditModifierEnabled,
			DensityModifierEnabled, Density, DensityEditModifierEnabled,
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled,
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
			constants.DefaultMoonColors, constants.DefaultMoonColors[0], ColorModifierEnabled, ColorEditModifierEnabled, 0, 0, new Color(1, 1, 1, 0), constants.DefaultLavaColor, constants.DefaultIceColor,
			UnityEngine.Random.Range(0f, 800f), 2f, 0f, 
			UnityEngine.Random.Range(int.MinValue, int.MaxValue), 
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
