/*
 * Base for tutorial stages. Initialize shows the stage object, zeroes the completion timer and
 * hides the shared tap-to-continue prompt before it calls the subclass's OnInitialize. CleanUp
 * hides the object before it calls OnCleanUp. When EnableTapToContinue is set, LateUpdate polls
 * IsComplete every frame and, once the stage has been complete for more than 10 seconds of
 * unscaled time, fades the prompt in.
 */
using DG.Tweening;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage {
	public abstract class TutorialStage : MonoBehaviour {

		public bool EnableTapToContinue;
		
		private float timeSinceComplete;
		
		//
		// Abstract Functions
		//
		public abstract void OnInitialize();
		public abstract void OnCleanUp();
		public abstract bool IsComplete();
		
		//
		// Public Functions
		//
		public void Initialize() {
			gameObject.SetActive(true);
			timeSinceComplete = 0;
			Bootstrap.GetInstance().Tutorial.View.TapToContinue.gameObject.SetActive(false);
			OnInitialize();
		}

		public void CleanUp() {
			gameObject.SetActive(false);
			OnCleanUp();
		}

		public void ShowMessage(string message, string title = null) {
			TutorialView view = Bootstrap.GetInstance().Tutorial.View;
			view.MessageBox.ShowMessage(message, title);
		}
		
		//
		// Unity Functions
		//

		private void LateUpdate() {
			
			if (!EnableTapToContinue) return;

			if (gameObject.activeSelf && IsComplete()) {
				
				Text tapToContinueText = Bootstrap.GetInstance().Tutorial.View.TapToContinue;
				
				// Timeout the tapToContinue prompt
				timeSinceComplete += Time.unscaledDeltaTime;
				// The activeSelf check makes this fire once per Initialize. Alpha is zeroed first
				// so the one-second fade, run on unscaled time, starts from fully transparent.
				if (timeSinceComplete > 10f && !tapToContinueText.gameObject.activeSelf) {
					tapToContinueText.gameObject.SetActive(true);
					tapToContinueText.color = tapToContinueText.color.SetA(0);
					tapToContinueText.DOFade(1f, 1f).SetUpdate(true);
				}
			}
		}
	}
}
