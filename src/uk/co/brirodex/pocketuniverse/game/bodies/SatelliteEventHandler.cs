/*
 * When two satellites collide, both are destroyed. Otherwise only body1 is destroyed, with body2
 * as the target, and body1 plays a small explosion sound either way.
 */
using UnityEngine;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	public class SatelliteEventHandler : BodyEventHandler
	{
		public SatelliteEventHandler() {}
	
		protected override void OnCollide(SimpleBody body1, SimpleBody body2)
		{
			if(body1.Type == SimpleBody.BodyType.Satellite && body2.Type == SimpleBody.BodyType.Satellite) {
	
				// destroy both
				body2.DestructionHandler.TriggerDestruction(body1);
				body1.DestructionHandler.TriggerDestruction(body2);
			}
			else {
	
				body1.DestructionHandler.TriggerDestruction(body2);
			}
	
			body1.PlayAudioClip(Bootstrap.GetInstance().Audio.SmallExplosions.Random());
		}
	}
}
