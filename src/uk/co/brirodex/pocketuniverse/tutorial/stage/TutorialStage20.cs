/*
 * Shows a tooltip and pulses a flasher canvas group between alpha 0 and 0.5, one second each way.
 * On every second fade-out it invokes the heads-up display's time drawer button. Two delegates
 * schedule each other through tween completion callbacks, so the pulse keeps going after the stage
 * reports completion. It stops only when this component is no longer active and enabled.
 * Completion is reached about 2 seconds of real time after OnInitialize.
 */
#region Using Directives

using System.Collections;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using UnityEngine;
using DG.Tweening;

#endregion

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{

	/// <summary>
	///   Tutorial Stage 20
	/// </summary>
	public class TutorialStage20 : TutorialStage
	{

		#region Private and Protected Methods

		public override void OnInitialize()
		{
			isComplete = false;

			StartCoroutine(Sequence());
		}

		private IEnumerator Sequence()
		{
			Tooltip.Hide();
			
			yield return new WaitForSecondsRealtime(1f);

			Tooltip.Initialize();

			// Both delegates are declared before either is assigned so each can name the other as
			// its completion callback.
			TweenCallback fadeIn = null, fadeOut = null;

			int i = 0;

			fadeIn = delegate
			{
				// This check is the only exit from the fade loop; without it the tweens would
				// reschedule each other forever.
				if (!isActiveAndEnabled)
					return;

				Tweener anim = Flasher.DOFade(0.5f, 1f).SetUpdate(true).OnComplete(fadeOut);

				anim.Play();
			};
			
			fadeOut = delegate
			{
				if (!isActiveAndEnabled)
					return;

				Tweener anim = Flasher.DOFade(0f, 1f).SetUpdate(true).OnComplete(fadeIn);

				anim.Play();

				// i starts at 0, so the button fires on the 1st, 3rd and 5th fade-outs, about once
				// every 4 seconds.
				if (i % 2 == 0)
				{
					Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeDrawerButton.onClick.Invoke();
				}

				i++;
			};

			Flasher.alpha = 0;

			// The first pulse is started directly rather than through fadeIn, so it skips the
			// isActiveAndEnabled check.
			Tweener tween = Flasher.DOFade(0.5f, 1f).SetUpdate(true).OnComplete(fadeOut);

			tween.Play();

			yield return new WaitForSecondsRealtime(1f);

			isComplete = true;
		}

		public override void OnCleanUp()
		{
		}

		public override bool IsComplete()
		{
			return isComplete;
		}

		#endregion Private and Protected Methods

		#region Inspector Fields

		public TooltipView Tooltip;
		public CanvasGroup Flasher;

		#endregion Inspector Fields

		#region Private and Protected Fields

		private bool isComplete;

		#endregion Private and Protected Fields

	}

}
