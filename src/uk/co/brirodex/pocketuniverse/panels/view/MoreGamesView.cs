/*
 * Holds the scroll-snap area for the more-games screen; its back button returns through the state
 * machine.
 */
using UnityEngine;
using UnityEngine.UI;


namespace uk.co.brirodex.pocketuniverse.panels.view {
	public class MoreGamesView : MonoBehaviour {
		public ScrollSnap ScrollSnap;
		public Button BackButton;

		void Awake() {
			BackButton.onClick.AddListener(()=>{
				Bootstrap.GetInstance().StateMachine.TransitionBack();
			});
		}
	}
}
