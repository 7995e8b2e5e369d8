/*
 * A panel that shows a body prefab's properties. The prefab fills the panel itself through
 * InitializeBodyConfigView, then the layout is reinitialised. Pressing select hands the prefab
 * pool's next instance to the body controller, unless no prefab is set or it is a Power prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;

namespace uk.co.brirodex.pocketuniverse.game.hud.view {
    public class BodyConfigView : MonoBehaviour {

        public SimpleBodyPrefab BodyPrefab;
        public ScrollingText Title;
        public ScrollRect SpinnerScroller;
        public MultiLayoutParent Layout;
        public Text HintText;

        public void UpdateShownProperties (SimpleBodyPrefab body) {
            body.InitializeBodyConfigView(this);
            Layout.Init();
        }

        public void OnSelectedButtonPress () {
            if (BodyPrefab != null && BodyPrefab.Type != SimpleBody.BodyType.Power) {
                Bootstrap.GetInstance().Game.BodyController.SelectedBody = BodyPrefab.Pool.Peek();
            }
        }
    }
}
