/*
 * Destroys the lighter body, with the heavier one as the target. When the masses are equal, body1
 * is destroyed.
 */
using UnityEngine;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies {
	public class SimpleEventHandler : BodyEventHandler
	{
		public SimpleEventHandler() {}
	
		protected override void OnCollide(SimpleBody body1, SimpleBody body2)
		{
			// smaller body is destroyed
			if(body1.Mass > body2.Mass)
			{
				body2.DestructionHandler.TriggerDestruction(body1);
			}
			else
			{
				body1.DestructionHandler.TriggerDestruction(body2);
			}
		}
	}
}
