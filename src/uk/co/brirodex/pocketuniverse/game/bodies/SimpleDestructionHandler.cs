using UnityEngine;
using UnityEngine.EventSystems;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
	public class SimpleDestructionHandler : BodyDestructionHandler
	{
		public SimpleDestructionHandler() {}
	
		/// <summary>
		/// Takes the body out of the game and removes the object at once, whatever the target.
		/// </summary>
		public override void TriggerDestruction(SimpleBody target = null) {
	
			base.TriggerDestruction(target);
			Destroy(gameObject);
		}
	}
}
