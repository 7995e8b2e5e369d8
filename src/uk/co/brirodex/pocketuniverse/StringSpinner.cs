/*
 * Shows the chosen string from a fixed option list in a Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse
{
    public class StringSpinner : FiniteOptionSpinner<string>
    {
        public Text ValueText;

        protected override void OnValueChange(string value)
        {
            ValueText.text = value;
        }
    }
}
