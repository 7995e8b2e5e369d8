/*
 * Leaves the tutorial scene for a real game. It hides the message box, turns off the tutorial
 * light and loads a new game model named "Tutorial Universe". Sequence waits one second, then
 * polls each frame until the loading view's loaded count matches its total. After two more seconds
 * it shows a tooltip and pulses a flasher image. The stage reports complete two seconds after the
 * pulse starts. OnCleanUp does no fading; it only moves the state machine to body selection.
 */
#region Using Directives

using System.Collections;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

#endregion

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{

	/// <summary>
	///   Tutorial Stage 5
	/// </summary>
	public class TutorialStage5 : TutorialStage
	{

		#region Private and Protected Methods

		public override void OnInitialize()
		{
			isComplete = false;
			
			Bootstrap bootstrap = Bootstrap.GetInstance();

			// Hide the tutorial and turn off the light
			bootstrap.Tutorial.View.MessageBox.HideMessage();
			bootstrap.Tutorial.Light.gameObject.SetActive(false);

			// Load initial planetary conditions
			GameModel gameModel = new GameModel("Tutorial Universe");

			// Load a game
			Bootstrap.GetInstance().Game.LoadGame(gameModel);

			StartCoroutine(Sequence());
		}

		private IEnumerator Sequence()
		{
			Tooltip.Hide();

			// Give a second for the dust to settle.
			yield return new WaitForSecondsRealtime(1f);

			// The do-while yields at least one frame before checking, then keeps polling until the
			// two asset counts are equal; if they never match, the stage never completes.
			do
			{
				yield return new WaitForEndOfFrame();
			}
			while (Bootstrap.GetInstance().Panels.LoadingView.AssetsToLoad != Bootstrap.GetInstance().Panels.LoadingView.AssetsLoaded);

			// Wait a couple of seconds to show the tooltip.
			yield return new WaitForSecondsRealtime(2f);
			
			Tooltip.Initialize();
			
			TweenCallback fadeIn = null, fadeOut = null;
			
			fadeIn = delegate
			{
				// Stops the self-scheduling fade loop once this component is inactive or disabled.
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
			};

			// The image starts at zero alpha so the first fade rises from 0 to 0.5.
			Flasher.color = Flasher.color.SetA(0);

			Tweener tween = Flasher.DOFade(0.5f, 1f).SetUpdate(true).OnComplete(fadeOut);

			tween.Play();

			yield return new WaitForSecondsRealtime(2f);

			isComplete = true;
		}

		public override void OnCleanUp()
		{
			// Unlike the scene-building stages, cleanup hands control straight to the body-select
			// state.
			Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.BodySelect);
		}

		public override bool IsComplete()
		{
			return isComplete;
		}

		#endregion Private and Protected Methods

		#region Inspector Fields

		public TooltipView Tooltip;
		public Image Flasher;

		#endregion Inspector Fields

		#region Private and Protected Fields

		private bool isComplete;

		#endregion Private and Protected Fields
	}

}
