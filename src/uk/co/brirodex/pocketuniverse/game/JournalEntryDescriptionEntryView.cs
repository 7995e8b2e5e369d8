/*
 * A UI component that shows a given string in its assigned Text element.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class JournalEntryDescriptionEntryView : MonoBehaviour
    {
        public Text Content;

        public void SetContent(string text)
        {
            Content.text = text;
        }
    }
}
