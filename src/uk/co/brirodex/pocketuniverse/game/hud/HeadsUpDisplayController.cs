/*
 * Holds references to the HUD views and the move-mode controller, so other code reaches them
 * through the game, such as Game.HeadsUpDisplay.MoveModeController. It has no logic of its own.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.hud.view;

namespace uk.co.brirodex.pocketuniverse.game.hud {
    public class HeadsUpDisplayController : MonoBehaviour {
        public HeadsUpDisplayView HeadsUpDisplayView;

        public EditModeView EditModeView;
        public MoveModeView MoveModeView;
        public MoveModeController MoveModeController;

        public BodySelectionView BodySelectionView;
        public JournalView JournalView;
    }
}
