/*
 * Pairs a label Text with a RingSpinner assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class RingSpinnerContainerView : MonoBehaviour
	{										
		public Text Label;
		public RingSpinner Spinner;
	}
}
