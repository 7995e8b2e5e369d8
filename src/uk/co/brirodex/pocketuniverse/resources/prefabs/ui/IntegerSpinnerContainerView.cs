/*
 * Pairs a label Text with an IntegerSpinner, both assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class IntegerSpinnerContainerView : MonoBehaviour
	{										
		public Text Label;
		public IntegerSpinner Spinner;
	}
}
