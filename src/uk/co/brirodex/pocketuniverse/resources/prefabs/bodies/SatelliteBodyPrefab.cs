/*
 * Assembles a satellite by instantiating a fixed satellite model and attaching destruction and
 * event handlers, destruction particles and a Roche limit handler. It then copies this prefab's
 * name and editable settings onto the body. Generate calls GenerateImmediately and invokes the
 * callback before returning, so both paths run synchronously. The finished body is placed on the
 * Body Pool layer.
 */
using System;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class SatelliteBodyPrefab : SimpleBodyPrefab
	{
		public override void Generate(UnityAction<SimpleBody> callback)
		{
			callback.Invoke(GenerateImmediately());
		}

		public override SimpleBody GenerateImmediately()
		{
			ResourcesContainer resources = Bootstrap.GetInstance().Resources;
			// Index 1 is fixed, so the Satellites array must hold at least two models.
			GameObject satellite = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.Satellites[1]);

			SatelliteAppearanceController appearance = satellite.GetComponent<SatelliteAppearanceController>();
			StandardDestructionHandler destruction = satellite.AddComponent<StandardDestructionHandler>();
			SatelliteEventHandler events = satellite.AddComponent<SatelliteEventHandler>();

			GameObject particles = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.SatelliteDestructionParticles);
			// Passing false keeps the particles' local transform, so they sit relative to the
			// satellite.
			particles.transform.SetParent(satellite.transform, false);
			ParticleSystem particlesShuriken = particles.GetComponent<ParticleSystem>();

			SimpleBody body = satellite.GetComponent<SimpleBody>();
			// The body is initialised before the destruction and event handlers, which each
			// receive it in their own Initialize calls below.
			body.Initialize(appearance, events, destruction, satellite.GetComponent<BodySpin>());

			// The Roche handler object is instantiated on its own and is not parented to the
			// satellite here.
			GameObject roche = GameObject.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
			RocheLimitHandler rocheHandler = roche.GetComponent<RocheLimitHandler>();

			destruction.Initialize(body, particlesShuriken, rocheHandler);
			events.Initialize(body);

			// The name comes from the prefab's Name field, not from a newly generated name.
			body.Name = Name;
			body.IsLaunched = false;
			body.CreatedAt = DateTime.Now.Ticks;

			body.MassModifierEnabled = MassModifierEnabled;
			body.MassEditModifierEnabled = MassEditModifierEnabled;
			body.Mass = Mass;

			body.DensityModifierEnabled = DensityModifierEnabled;
			body.DensityEditModifierEnabled = DensityEditModifierEnabled;
			body.Density = Density;

			body.PositionLockedModifierEnabled = PositionLockedModifierEnabled ;
			body.PositionLockedEditModifierEnabled = PositionLockedEditModifierEnabled;
			body.IsPositionLocked = PositionLocked;

			body.SpinSpeedModifierEnabled = SpinSpeedModifierEnabled;
			body.SpinSpeedEditModifierEnabled = SpinSpeedEditModifierEnabled;
			body.SpinSpeed = SpinSpeed;

			body.SpinAngleModifierEnabled = SpinAngleModifierEnabled;
			body.SpinAngleEditModifierEnabled = SpinAngleEditModifierEnabled;
			body.SpinAngle = SpinAngle;

			body.RingColorModifierEnabled = RingColorModifierEnabled;
			body.RingColorEditModifierEnabled = RingColorEditModifierEnabled;
			body.RingColor = RingColor;

			// Seed and temperature are fixed at zero, so satellites from this prefab start
			// identical apart from their creation ticks.
			body.Seed = 0;

			appearance.Initialize(body, 0);

			body.Temperature = 0;

			LorriRioUtils.SetLayerRecursively(satellite, "Body Pool");

			return body;
		}
    }
}
