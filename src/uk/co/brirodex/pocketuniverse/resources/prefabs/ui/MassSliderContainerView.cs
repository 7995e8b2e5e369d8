/*
 * Slider container whose Initialize sets the icon to the shared mass sprite and hooks up the mass
 * slider's scaling.
 */
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class MassSliderContainerView : SliderContainerView
	{
		public Image Icon;
		public MassSlider MassSlider;

		public void Initialize (SimpleBody.BodyType type)
		{
			Icon.sprite = Bootstrap.GetInstance().Resources.Sprites.MassIcon;
			MassSlider.Init();
		}
	}
}
