/*
 * Four extinction kinds, Collision through Cold, valued 0 to 3 in order.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
	public enum ExtinctEvent {
		Collision, War, Heat, Cold
	}

}
