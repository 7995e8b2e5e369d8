/*
 * Pairs a text label with a colour spinner for inspector wiring.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
    public class ColorSpinnerContainerView : MonoBehaviour
    {
        public Text Label;
        public ColorSpinner Spinner;
    }
}
