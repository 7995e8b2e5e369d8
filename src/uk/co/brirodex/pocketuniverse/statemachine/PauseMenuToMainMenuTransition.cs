/*
 * Leaves a paused game for the main menu. It closes the pause screen, fades to full cover, swaps
 * the game for the main menu and destroys the universe's children. Then it fades back and, once
 * the screen is clear, may ask for an app rating.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using System.Collections;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class PauseMenuToMainMenuTransition : Transition
	{
		public PauseMenuToMainMenuTransition()
		{
			
		}

		public override void Execute(State from, State to)
		{
			Bootstrap.GetInstance().StartCoroutine(ExitToMenuSequence());
		}

		private IEnumerator ExitToMenuSequence()
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.Panels.ScreenManager.Exit();
			
			bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(true);
			bootstrap.Panels.ScreenBlackOut.alpha = 0f;
			// Lerp everything to white	
			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(1f, 0.5f)
				.SetUpdate(true);
			anim.OnComplete(() =>
			{
				bootstrap.MainMenu.gameObject.SetActive(true);
				// The game is deactivated and torn down only under full cover, so the teardown is
				// not seen.
				bootstrap.Game.gameObject.SetActive(false);
				
				bootstrap.Game.Universe.DestroyAllChildren();
			});
			anim.Play();
			// The 0.5-second fade plus this 0.6-second wait leaves about 0.1 seconds of opaque
			// screen before fading out.
			yield return new WaitForSeconds(0.6f);

			// Lerp everything back to 0
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;
			anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.5f).SetUpdate(true);
			anim.OnComplete(() =>
			{
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false);
				
				// Ask for a rating if the app has not been rated yet
				if (!bootstrap.RateMyApp.HasRatedApp())
				{
					bootstrap.RateMyApp.Show(true);
				}
			});
			anim.Play();
		}
	}
}
