/*
 * Base class for appearance controllers that own a BodyTexturer: the three-argument Initialize
 * stores the texturer after the base setup, and Unity's OnDestroy message forwards to the
 * texturer's own OnDestroy.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies{
	public abstract class TexturedBodyApearanceController : AppearanceController{
		#region Protected Members
		protected BodyTexturer texturer;
		#endregion
		#region Constructors
		protected TexturedBodyApearanceController() : base(){
		}
		#endregion
		#region Overidden Methods
		#region  public virtual void Initialize()
		public virtual void Initialize(SimpleBody body, BodyTexturer texturer, int seed){
			base.Initialize(body, seed);
			this.texturer = texturer;
		}
		#endregion
		#region  private void OnDestroy()
		private void OnDestroy(){
			this.texturer.OnDestroy();
		}
		#endregion
		#endregion
	}
}
