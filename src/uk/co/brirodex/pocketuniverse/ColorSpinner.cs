/*
 * Tints an Image with each newly chosen colour from a fixed option list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse
{
    public class ColorSpinner : FiniteOptionSpinner<Color>
    {
        public Image ValueImage;

        protected override void OnValueChange(Color value)
        {
            ValueImage.color = value;
        }
    }
}
