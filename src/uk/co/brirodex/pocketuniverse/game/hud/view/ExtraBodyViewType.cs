/*
 * Three view options; None is 0 and is therefore the default value.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
	public enum ExtraBodyViewType
    {
		None, OurSolarSystem, Christmas
    }
}
