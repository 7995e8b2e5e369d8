using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
	public class StringSpinnerContainerView : MonoBehaviour
	{										
		public Text Label;
		public StringSpinner Spinner;
	}
}
