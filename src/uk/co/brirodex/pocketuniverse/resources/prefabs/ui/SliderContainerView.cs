/*
 * Base view pairing a label Text with a Slider, both assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class SliderContainerView : MonoBehaviour
	{										
		public Text Label;
		public Slider Slider;
	}
}
