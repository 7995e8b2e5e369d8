using UnityEngine;
using UnityEngine.EventSystems;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
	public class SimpleDestructionHandler : BodyDestructionHandler
	{
		public SimpleDestructionHandler() {}
	
		/// <summary>
		/// Removes the object at once, whatever the target.
		/// </summary>
		public override void TriggerDestruction(SimpleBody target = null) {
	
			Destroy(gameObject);
		}
	}
}
