/*
 * Creates meteor bodies through the shared meteor generator. It passes the inherited Type and
 * SubType as set on this prefab rather than fixed values, along with the inherited modifiers and a
 * random seed. No palette or constants container is read here.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class IceMeteorBodyPrefab : SimpleBodyPrefab
    {
		public override void Generate(UnityAction<SimpleBody> callback)
        {
			// The seed is drawn from Unity's global generator at call time and never equals
			// int.MaxValue, because the integer overload excludes its upper bound.
			BodyGenerator.GenerateMeteorAsync(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                Type, SubType, MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled, 
                Random.Range(int.MinValue, int.MaxValue), RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled, callback);
        }

        public override SimpleBody GenerateImmediately()
        {
            // Takes the same arguments as Generate, but the meteor is returned directly instead of
            // passed to a callback.
            return BodyGeneratorImmediate.GenerateMeteor(System.DateTime.Now.Ticks, false, NameGenerator.GeneratePlanetName(),
                Type, SubType, MassModifierEnabled, Mass, MassEditModifierEnabled, DensityModifierEnabled, Density,
                DensityEditModifierEnabled, PositionLockedModifierEnabled, PositionLocked,
                PositionLockedEditModifierEnabled, SpinSpeedModifierEnabled, SpinSpeed, SpinSpeedEditModifierEnabled,
                SpinAngleModifierEnabled, SpinAngle, SpinAngleEditModifierEnabled,
                RingColorModifierEnabled, RingColor, RingColorEditModifierEnabled,
                Random.Range(int.MinValue, int.MaxValue), RepulsiveGravityModifierEnabled,
                RepulsiveGravityEnabled, RepulsiveGravityEditModifierEnabled);
        }
    }
}
