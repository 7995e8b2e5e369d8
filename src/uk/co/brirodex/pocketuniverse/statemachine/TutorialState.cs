/*
 * Tutorial state whose entry fades to full cover, swaps the main menu for the tutorial and its
 * camera, and initializes the tutorial while hidden, then fades back. Leaving the state does
 * nothing.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using System.Collections;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class TutorialState : State
	{

		public TutorialState()
		{
		}

		
		public override void OnStateEnter()
		{	
			Bootstrap.GetInstance().StartCoroutine(EnterTransition());
		}

		public override void OnStateExit()
		{
		}

		/// <summary>
		/// Disable Menu object and enable the Tutorial
		/// </summary>
		private IEnumerator EnterTransition()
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
				bootstrap.Tutorial.gameObject.SetActive(true);
				bootstrap.Tutorial.Camera.gameObject.SetActive(true);

				// Initialize runs only after both the tutorial and its camera are active.
				bootstrap.Tutorial.Initialize();
			});
			anim.Play();
			// With the 0.5-second fade, this wait holds the covered screen for about 0.3 seconds.
			yield return new WaitForSeconds(0.8f);

			// Lerp everything back to 0
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;
			anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.5f)
				.SetUpdate(true);
			anim.OnComplete(() =>
			{
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false);
			});
			anim.Play();
		}
	}
}
