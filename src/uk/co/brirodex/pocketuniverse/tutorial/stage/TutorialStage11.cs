/*
 * Flashing-highlight stage. After a one-second realtime pause it pulses the Flasher image's alpha
 * between 0 and 0.5 in one-second fades, and it reports complete one second after the pulsing
 * starts.
 */
using System.Collections;
using DG.Tweening;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage {
	public class TutorialStage11 : TutorialStage {
		
		public TooltipView Tooltip;
		public Image Flasher;

		private bool isComplete;

		////
		// Overridden Functions
		/////

		public override void OnInitialize() {
			isComplete = false;
			StartCoroutine(Sequence());
		}

		private IEnumerator Sequence() {
			
			// hide the tooltip
			Tooltip.Hide();
			
			// wait a second
			yield return new WaitForSecondsRealtime(1f);

			// setup the start / end tween callbacks for moving the pan function
			Tooltip.Initialize();
			TweenCallback fadeIn = null;
			TweenCallback fadeOut = null;
			// fadeIn and fadeOut chain each other with no end, and they stop only when a callback
			// finds the stage inactive.
			fadeIn = delegate {
				if (!isActiveAndEnabled) return;
				// start animation
				Tweener tween = Flasher.DOFade(0.5f, 1).SetUpdate(true).OnComplete(fadeOut).Play();
			};
			
			fadeOut = delegate {
				if (!isActiveAndEnabled) return;
				// start animation
				Tweener tween = Flasher.DOFade(0f, 1).SetUpdate(true).OnComplete(fadeIn).Play();
			};
			
			// start animation
			Flasher.color = Flasher.color.SetA(0);
			// Alpha is zeroed first so the first fade runs from transparent to half opacity.
			Tweener initialTween = Flasher.DOFade(0.5f, 1).SetUpdate(true).OnComplete(fadeOut).Play();
			
			yield return new WaitForSecondsRealtime(1f);

			isComplete = true;
		}

		public override void OnCleanUp() {
			
			// Re-enable the "move-rotate" toggle
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.MoveRotateToggleButton.Toggle();
		}

		public override bool IsComplete() {
			return isComplete;
		}
	}
}
