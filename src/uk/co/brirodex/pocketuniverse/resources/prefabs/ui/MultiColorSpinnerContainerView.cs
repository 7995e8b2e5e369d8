/*
 * Pairs a label Text with a MultiColorSpinner, both assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class MultiColorSpinnerContainerView : MonoBehaviour
	{										
		public Text Label;
		public MultiColorSpinner Spinner;
	}
}
