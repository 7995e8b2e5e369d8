/*
 * Resolves a meteor's collision by keeping the heavier body: the lighter one plays a small
 * explosion sound and is destroyed once the combined properties are computed. Each merge raises
 * the shared CollisionCount, which can turn the survivor into a moon.
 */
using UnityEngine;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	public class MeteorEventHandler : BodyEventHandler
	{
		public MeteorEventHandler() {}

		protected override void OnCollide(SimpleBody body1, SimpleBody body2)
		{
			SimpleBody largeBody = body1, smallBody = body2;

			// The test is strictly greater, so when the masses are equal body1 survives.
			if(body2.Mass > body1.Mass)
			{
				largeBody = body2;
				smallBody = body1;
			}

			smallBody.PlayAudioClip (Bootstrap.GetInstance ().Audio.SmallExplosions.Random ());

			MeteorCollision (largeBody, smallBody);
		}

		private void MeteorCollision(SimpleBody body1, SimpleBody body2) {

			CalculateResultantProperties(body1, body2);

			body2.DestructionHandler.TriggerDestruction();

			// check if the body fits the criteria to become a moon
			CollisionCount++;
			if(BodyConditions.MatchesMoonConditions(body1, CollisionCount))
			{
				BodyTransitions.TransformToMoon(body1);
			}
		}
	}
}
