/*
 * Gives a worm hole a fixed size of 2 whatever its body: a positive duration eases the size
 * blender there, while zero or negative sets it at once.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies{
	public class WormHoleAppearanceController : AppearanceController{
		#region Constructors
		public WormHoleAppearanceController() : base(){
		}
		#endregion
		#region Overidden Methods
		#region  public override void CalculateSize()
		public override void CalculateSize (float duration = 1.0f)	{
			float size = 2.0f;
			if(duration > 0)
				this.sizeBlender.BlendTo(size, duration);
			else
				this.sizeBlender.Initialize(size);
		}
		#endregion
		#endregion
	}
}
