using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies{
	/// <summary>
	/// Has no behaviour of its own beyond the base controller.
	/// </summary>
	public class SatelliteAppearanceController : AppearanceController{
		#region Constructors
		public SatelliteAppearanceController() : base(){
		}
		#endregion
	}
}
