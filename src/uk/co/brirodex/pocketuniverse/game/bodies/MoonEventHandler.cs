/*
 * Handles collisions for a moon: the heavier body survives, takes on the lighter one's properties,
 * gains a crater and may become a rocky planet after enough merges. The branch is picked by
 * body2's type, not by which body is smaller. The explosion sound depends on the small body's
 * absolute mass.
 */
using UnityEngine;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	public class MoonEventHandler : BodyEventHandler
	{
		public MoonEventHandler() {}

		protected override void OnCollide(SimpleBody body1, SimpleBody body2)
		{
			SimpleBody largeBody = body1, smallBody = body2;

			if(body2.Mass > body1.Mass)
			{
				largeBody = body2;
				smallBody = body1;
			}

			// Only meteor and moon partners are merged; any other partner type skips merging but
			// still plays a sound.
			switch (body2.Type) {
				case SimpleBody.BodyType.Meteor:

					MeteorCollision(largeBody, smallBody);
					break;

				case SimpleBody.BodyType.Moon:

					MoonCollision(largeBody, smallBody);
					break;
			}

			// This threshold is an absolute mass of 0.1, not a ratio to the larger body.
			if (smallBody.Mass <= 0.1f) {

				smallBody.PlayAudioClip (Bootstrap.GetInstance ().Audio.SmallExplosions.Random ());
			} 
			else {

				smallBody.PlayAudioClip (Bootstrap.GetInstance ().Audio.LargeExplosions.Random ());
			}
		}

		private void MeteorCollision(SimpleBody body1, SimpleBody body2) {

			CalculateResultantProperties (body1, body2);

			AddCrater(body1, body2);

			// remove meteor
			body2.DestructionHandler.TriggerDestruction(body1);

			Evolve(body1);
		}

		private void MoonCollision(SimpleBody body1, SimpleBody body2) {

			CalculateResultantProperties (body1, body2);

			((PlanetAppearanceController)body1.AppearanceController).Blend((PlanetBody)body1, (PlanetBody)body2, body2.Mass / body1.Mass);

			AddCrater(body1, body2);

			// remove moon
			body2.DestructionHandler.TriggerDestruction(body1);

			Evolve(body1);
		}

		/// <summary>
		/// The meteor and moon paths share CollisionCount, so both kinds of impact count toward the
		/// rocky-planet conditions.
		/// </summary>
		private void Evolve(SimpleBody body1) {

			// check if the body fits the criteria to become a rocky planet
			CollisionCount++;
			if(BodyConditions.MatchesRockyPlanetConditions(body1, CollisionCount))
			{
				BodyTransitions.TransformToRocky(body1);
			}
		}

		private void AddCrater(SimpleBody body1, SimpleBody body2) {

			// where is the crater going...
			Vector3 offset = body1.transform.position + (body2.transform.position - body1.transform.position).normalized * body1.transform.localScale.x * 0.5f;

			// how big is that crater supposed to be...
			float size = body2.Mass / body1.Mass;

			// Maps the mass ratio linearly so that a ratio of 0 gives 0.3 and a ratio of 1 gives
			// 1.0. For example, a moon half the survivor's mass gives 0.65.
			size = 0.7f * size + 0.3f; // min and max scale modifiers

			((PlanetAppearanceController)body1.AppearanceController).CreateCrater(offset, size, true);
		}
	}
}
