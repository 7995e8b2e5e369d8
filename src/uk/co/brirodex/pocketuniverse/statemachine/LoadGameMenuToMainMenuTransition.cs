/*
 * Cross-fades from the load-game menu back to the main menu behind a full-screen overlay, and
 * swaps which menu is active only while the overlay is fully opaque.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using System.Collections;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class LoadGameMenuToMainMenuTransition : Transition
	{

		public LoadGameMenuToMainMenuTransition()
		{
		}

		public override void Execute(State from, State to)
		{
			Bootstrap.GetInstance().StartCoroutine(LoadGameToMainMenuSequence());
		}

		private IEnumerator LoadGameToMainMenuSequence()
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(true);
			bootstrap.Panels.ScreenBlackOut.alpha = 0f;

			// Lerp everything to white			
			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(1f, 0.5f)
				.SetUpdate(true);
			anim.OnComplete(() =>
			{
				bootstrap.MainMenu.gameObject.SetActive(true);
				bootstrap.LoadGameMenu.gameObject.SetActive(false);
			});
			anim.Play();
			// The fade-in takes 0.5 seconds, so this wait holds the opaque screen for about 0.3
			// seconds before fading back out.
			yield return new WaitForSeconds(0.8f);

			// Lerp everything back to 0
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;
			anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.5f).SetUpdate(true);
			// The overlay is deactivated only once it is fully transparent again.
			anim.OnComplete(() => { bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false); });
			anim.Play();
		}
	}
}
