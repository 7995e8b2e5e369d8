/*
 * Makes a transform's uniform scale follow the normalized value of a sibling Slider. Init must run
 * after Awake and adds one listener on each call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class MassSlider : MonoBehaviour
	{
		public Transform ScaledTransform;

		private Slider slider;

		private void Awake ()
		{
			this.slider = GetComponent<Slider>();
		}

		public void Init ()
		{
			if (this.slider != null)
				this.slider.onValueChanged.AddListener((float value) =>
				{
					// Equal bounds would divide by zero, so the scale is left unchanged. With min
					// 0 and max 10, value 5 gives 0.5 and value 0 is clamped to 0.1.
					if (this.slider.maxValue != this.slider.minValue)
						this.ScaledTransform.localScale = Vector3.one * Mathf.Clamp((value - this.slider.minValue) / (this.slider.maxValue - this.slider.minValue), 0.1f, 1f);
				});
		}
	}
}
