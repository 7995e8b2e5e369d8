/*
 * Builds ocean planets from this prefab's editable settings and the ocean colour palette in the
 * shared constants. Generate goes through the asynchronous generator and a callback.
 * GenerateImmediately goes through the synchronous generator, which returns the body directly. The
 * two methods pass identical arguments, so a change to one should be copied to the other. Unlike
 * the rocky and moon prefabs, the values after the colour edit flag are randomised within narrow
 * bands, and the white colour gets a random alpha rather than zero.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class OceanPlanetBodyPrefab : ColoredBodyPrefab
	{
		public override void Generate(UnityAction<SimpleBody> callback)
		{
			ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

			// Each call draws new random values: the first two floats fall in 0.9 to 1 and 0.8 to
			// 0.9, the colour is white with alpha 0.8 to 1, and the later float falls in 50 to
			// 150, so two bodies from the same prefab differ. DefaultOceanColors needs at least
			// one entry because its first element is read here.
			BodyGenerator.GeneratePlanetAsync(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ocean, 
			MassModifierEnabled, Mass, MassEditModifierEnabled, 
			DensityModifierEnabled, Density, DensityEditModifierEnabled, 
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled, 
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled, 
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled, 
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
			constants.DefaultOceanColors, constants.DefaultOceanColors[0], ColorModifierEnabled, ColorEditModifierEnabled,
			UnityEngine.Random.Range(0.9f, 1f), UnityEngine.Random.Range(0.8f, 0.9f), new Color(1, 1, 1, UnityEngine.Random.Range(0.8f, 1f)), constants.DefaultLavaColor, constants.DefaultIceColor,
			UnityEngine.Random.Range(50f, 150f), 5f, 1f, 
			UnityEngine.Random.Range(int.MinValue, int.MaxValue), 
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled,
			callback);
		}

        public override SimpleBody GenerateImmediately()
        {
			ConstantsContainer constants = Bootstrap.GetInstance().Resources.Constants;

			return BodyGeneratorImmediate.GeneratePlanet(DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(), true, SimpleBody.BodyType.Planet, SimpleBody.BodySubType.Ocean,
			MassModifierEnabled, Mass, MassEditModifierEnabled,
			DensityModifierEnabled, Density, DensityEditModifierEnabled,
			PositionLockedModifierEnabled, PositionLocked, PositionLockedEditModifierEnabled,
			SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
			SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled, 
			RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
			constants.DefaultOceanColors, constants.DefaultOceanColors[0], ColorModifierEnabled, ColorEditModifierEnabled,
			UnityEngine.Random.Range(0.9f, 1f), UnityEngine.Random.Range(0.8f, 0.9f), new Color(1, 1, 1, UnityEngine.Random.Range(0.8f, 1f)), constants.DefaultLavaColor, constants.DefaultIceColor,
			UnityEngine.Random.Range(50f, 150f), 5f, 1f, 
			UnityEngine.Random.Range(int.MinValue, int.MaxValue),
			RepulsiveGravityModifierEnabled, RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
