/*
 * Holds the text label that a shown notification's message is written into.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game.hud.view {
	
    public class NotificationView : MonoBehaviour {

        public Text MessageText;

	}

}
