/*
 * A notification view that adds a title, an icon and a particle system to the base view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game.hud.view {
    public class AchievementView : NotificationView {
        public Text TitleText;
        public Image Icon;
        public ParticleSystem Particles;
    }
}
