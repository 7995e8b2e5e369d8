/*
 * Holds the text element InitializeBodyConfigView fills with descriptions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.ui
{
    public class DescriptionContainerView : MonoBehaviour
    {
        public Text Text;
    }
}
