/*
 * Switches from the main menu to the load-game menu behind a full-screen fade and refreshes the
 * saved-game list while the screen is covered. It then animates the menu in: the top bar slides
 * down into place as the scroller fades in.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using System.Collections;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class MainMenuToLoadGameMenuTransition : Transition
	{

		public MainMenuToLoadGameMenuTransition()
		{
		}

		public override void Execute(State from, State to)
		{
			Bootstrap.GetInstance().StartCoroutine(MainMenuToLoadGameSequence());
		}

		private IEnumerator MainMenuToLoadGameSequence()
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(true);
			bootstrap.Panels.ScreenBlackOut.alpha = 0f;

			// Lerp everything to white			
			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(1f, 0.5f)
				.SetUpdate(true);
			anim.OnComplete(() =>
			{
				bootstrap.MainMenu.gameObject.SetActive(false);
				bootstrap.LoadGameMenu.gameObject.SetActive(true);

				// Rebuilding the list while the overlay is opaque keeps the change out of sight.
				bootstrap.LoadGameMenu.RepopulateSavedGames();
			});
			anim.Play();
			yield return new WaitForSeconds(0.8f);

			// Lerp everything back to 0
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;
			anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.5f).SetUpdate(true);
			anim.OnComplete(() => { bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false); });
			anim.Play();
			
			Sequence seq = DOTween.Sequence().SetUpdate(true);
			RectTransform topBar = bootstrap.LoadGameMenu.TopBar;
			CanvasGroup canvasGroup = bootstrap.LoadGameMenu.ScrollerCanvasGroup;
			
			// The top bar starts 300 units above its resting position and the scroller fully
			// transparent, so the 1-second tweens below carry both to their final state.
			topBar.anchoredPosition = new Vector2(0f, 300f);
			canvasGroup.alpha = 0f;
			
			Tweener topBarEnter = topBar.DOAnchorPos(Vector2.zero, 1f).SetUpdate(true);
			Tweener canvasGroupEnter = canvasGroup.DOFade(1f, 1f).SetUpdate(true);
			
			seq.Append(topBarEnter);
			seq.Join(canvasGroupEnter);
			// The ease is set on the sequence, so it shapes both joined tweens together.
			seq.SetEase(Ease.OutCirc);
			seq.Play();
		}
	}
}
