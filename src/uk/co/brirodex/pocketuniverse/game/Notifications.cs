/*
 * Static shortcuts that forward to the HUD's notifications view through Bootstrap. The first posts
 * a plain message; the second posts an achievement with a title, optional particles and a sprite.
 * Both need the game and its HUD to exist.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.hud;

namespace uk.co.brirodex.pocketuniverse.game {
    public class Notifications {

        public static void Post (string message, float duration = 4.0f) {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.PostNotification(message, duration);
        }

        public static void Post (string title, string message, bool particles, float duration = 4.0f, Sprite sprite = null) {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.PostAchievement(title, message, particles, duration, sprite);
        }

    }
}
