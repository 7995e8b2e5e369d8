/*
 * Builds rocky planets from the prefab's editable settings and the rocky colour palette in the
 * shared constants. Generate uses the asynchronous generator with a callback, and
 * GenerateImmediately uses the synchronous generator, which returns the body. The argument lists
 * of the two methods match and should be edited together.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class RockyPlanetBodyPrefab : ColoredBodyPrefab
	{

		public override void Generate(UnityAction<SimpleBody> callback)
		{
			ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

			// Compared with the ocean prefab, the first random float falls in 0 to 0.1, the next
			// value is fixed at 0, the white colour is fully transparent, and the later float
			// spans 50 to 800. DefaultRockyColors needs at least one entry, since element 0 is
			// read.
			BodyGenerator.GeneratePlanetAsync(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Rocky, 
			MassModifierEnabled, Mass, MassEditModifierEnabled, 
			DensityModifierEnabled, Density, DensityEditModifierEnabled, 
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled, 
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled, 
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled, 
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
			constants.DefaultRockyColors, constants.DefaultRockyColors[0], ColorModifierEnabled, ColorEditModifierEnabled,
			UnityEngine.Random.Range(0f, 0.1f), 0, new Color(1, 1, 1, 0), constants.DefaultLavaColor, constants.DefaultIceColor,
			UnityEngine.Random.Range(50f, 800f), 5f, 1f,
			UnityEngine.Random.Range(int.MinValue, int.MaxValue),
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled,
			callback);
		}

		public override SimpleBody GenerateImmediately()
		{
			ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

			// The same ranges as Generate are drawn again here, independently, so the two paths
			// give different bodies even with equal settings.
			return BodyGeneratorImmediate.GeneratePlanet(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Rocky,
			MassModifierEnabled, Mass, MassEditModifierEnabled,
			DensityModifierEnabled, Density, DensityEditModifierEnabled,
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled,
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
			constants.DefaultRockyColors, constants.DefaultRockyColors[0], ColorModifierEnabled, ColorEditModifierEnabled,
			UnityEngine.Random.Range(0f, 0.1f), 0, new Color(1, 1, 1, 0), constants.DefaultLavaColor, constants.DefaultIceColor,
			UnityEngine.Random.Range(50f, 800f), 5f, 1f,
			UnityEngine.Random.Range(int.MinValue, int.MaxValue),
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
		}
    }
}
