/*
 * Slider view that spins its icon at a rate set by the slider value, once Init has hooked up the
 * slider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class SpinSpeedSliderContainerView : SliderContainerView
	{
		public Image SpinningIcon;

		private float rpm;

		public void Init ()
		{
			this.Slider.onValueChanged.AddListener((float value) =>
			{
				this.rpm = value;
			});
			this.rpm = this.Slider.value;
		}

		private void Update ()
		{
			// Rotate takes degrees, so rpm 1 turns about 6.28 degrees a second. Unscaled time
			// keeps the icon spinning while the game is paused, and before Init rpm is 0.
			float angle = Mathf.PI * 2f * Time.unscaledDeltaTime * this.rpm;

			Vector3 dir = Vector3.back * angle;

			this.SpinningIcon.transform.Rotate(dir.x, dir.y, dir.z);
		}
	}
}
