/*
 * Base for body prefabs that add color modifier flags and a palette to the shared SimpleBodyPrefab
 * settings.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public abstract class ColoredBodyPrefab : SimpleBodyPrefab
	{
		public bool ColorModifierEnabled;
		public bool ColorEditModifierEnabled;
		public ColorArray[] Colors;
	}
}
