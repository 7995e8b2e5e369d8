/*
 * Leaves the tutorial for the main menu behind a full-screen fade. While the screen is covered, it
 * cleans up the tutorial, deactivates the tutorial and the game, and resets the heads-up display
 * to full-stretch anchors. The skip flag is cleared only after the fade-out.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using System.Collections;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class TutorialToMainMenuTransition : Transition
	{

		public TutorialToMainMenuTransition()
		{
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.StartCoroutine(ExitTransition());
		}

		
		/// <summary>
		/// Disable the game and enabled the menu object
		/// </summary>
		private IEnumerator ExitTransition()
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(true);
			bootstrap.Panels.ScreenBlackOut.alpha = 0f;
			// Lerp everything to white	
			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(1f, 0.5f)
				.SetUpdate(true);
			anim.OnComplete(() =>
			{
				// CleanUp runs while the tutorial object is still active, before it is disabled.
				bootstrap.Tutorial.CleanUp();

				bootstrap.MainMenu.gameObject.SetActive(true);
				bootstrap.Tutorial.gameObject.SetActive(false);
				bootstrap.Game.gameObject.SetActive(false);
				
				bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.gameObject.SetActive(true);
				RectTransform rect = bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.GetComponent<RectTransform>();

				// Anchors (0,0)-(1,1) match the parent exactly, undoing any off-screen
				// (-1,-1)-(2,2) layout left by the edit-mode entry animation.
				rect.anchorMax = new Vector2(1f, 1f);
				rect.anchorMin = new Vector2(0f, 0f);
			});
			anim.Play();
			yield return new WaitForSeconds(0.6f);

			// Lerp everything back to 0
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;
			anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.5f).SetUpdate(true);
			anim.OnComplete(() =>
			{
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false);
				bootstrap.Tutorial.IsSkippingTutorial = false;
			});
			anim.Play();
		}
	}
}
