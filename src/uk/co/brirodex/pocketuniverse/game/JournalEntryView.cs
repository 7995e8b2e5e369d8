/*
 * Shows one row in the journal list: the entry's name and an icon for its body type. Clicking the
 * row asks the HUD's JournalView to display that entry. A row whose entry has no body is
 * destroyed, and a row whose type has no icon is hidden.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class JournalEntryView : MonoBehaviour
    {
        public JournalEntry Entry;
        public Text Title;
        public Image Icon;
        
        public Button Button;

        public void Initialize(JournalEntry entry)
        {
            Entry = entry;
            Title.text = entry.Name;

            // The title is already set before this check. Destroy takes effect at the end of the
            // frame, and returning here means no click listener is attached.
            if (entry.Body == null)
            {
                Destroy(gameObject);
                return;
            }
            
            switch (entry.Body.Type)
            {
                case SimpleBody.BodyType.Meteor:
                    Icon.sprite = Bootstrap.GetInstance().Resources.Sprites.MeteorIcon;
                    break;
                case SimpleBody.BodyType.Moon:
                    Icon.sprite = Bootstrap.GetInstance().Resources.Sprites.MoonIcon;
                    break;
                case SimpleBody.BodyType.Planet:
                    Icon.sprite = Bootstrap.GetInstance().Resources.Sprites.PlanetIcon;
                    break;
                case SimpleBody.BodyType.GasGiant:
                    Icon.sprite = Bootstrap.GetInstance().Resources.Sprites.GasGiantIcon;
                    break;
                case SimpleBody.BodyType.Star:
                    Icon.sprite = Bootstrap.GetInstance().Resources.Sprites.StarIcon;
                    break;
                // Types with no icon, such as Other, hide the row but still receive the click
                // listener below.
                default:
                    this.gameObject.SetActive(false);
                    break;
            }
            
            // The lambda reads the Entry field when clicked, so a later Initialize with another
            // entry changes what is shown. Each call to Initialize adds another listener.
            Button.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.JournalView.DisplayJournalEntry(Entry);
            });
        }
    }
}
