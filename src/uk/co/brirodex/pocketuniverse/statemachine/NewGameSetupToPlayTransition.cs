/*
 * Sets up a fresh play session behind a full-screen fade and a loading view. Its static coroutine
 * is shared by the new-game, load-game and tutorial transitions. It clears the old universe,
 * resets camera, time and input, fills the body selector and preselects the first rocky body. It
 * then waits for the loading view to report every asset loaded before dismissing it. The static
 * flag marks the span while the sequence runs.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using uk.co.lorririo.statemachine;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.input;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
	public class NewGameSetupToPlayTransition : Transition
	{
		/// <summary>
		/// Set true at the start of GameSetupSequence and false only at its very end, after trails
		/// are cleared.
		/// </summary>
		public static bool GameSetupSequenceActive;

		public NewGameSetupToPlayTransition()
		{
		}

		public override void Execute(State from, State to)
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.StartCoroutine(GameSetupSequence());
		}

		public static IEnumerator GameSetupSequence()
		{
			GameSetupSequenceActive = true;
			Bootstrap bootstrap = Bootstrap.GetInstance();
			bootstrap.Audio.PlaySound.Play();
			
			// Put the loading screen on top of any active screens
			bootstrap.Panels.ScreenManager.Forward(bootstrap.Panels.LoadingView.gameObject);
			bootstrap.Panels.LoadingView.SetLoadingBarProgress(0f);

			bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(true);
			// The overlay's first child is hidden for this fade and reactivated when the closing
			// fade completes.
			bootstrap.Panels.ScreenBlackOut.transform.GetChild(0).gameObject.SetActive(false);
			bootstrap.Panels.ScreenBlackOut.alpha = 0f;
			// Lerp everything to white			
			Tweener anim = bootstrap.Panels.ScreenBlackOut.DOFade(1f, 0.5f)
				.SetUpdate(true);
			
			anim.Play();
			// Waiting out the full 0.5-second fade means the scene changes below happen while the
			// screen is covered.
			yield return new WaitForSeconds(0.5f);

			bootstrap.MainMenu.gameObject.SetActive(false);
			bootstrap.LoadGameMenu.gameObject.SetActive(false);
			// The tutorial camera is turned off here, and entering the tutorial turns it back on.
			bootstrap.Tutorial.Camera.gameObject.SetActive(false);
			
			bootstrap.Game.gameObject.SetActive(true);

			bootstrap.Game.Bodies.Clear();
			bootstrap.Game.Universe.transform.DestroyAllChildren();
			
			bootstrap.Game.Camera.transform.position = new Vector3(0, 10, -10);
			bootstrap.Game.CameraController.PanToPosition(Vector3.zero);
			bootstrap.Game.CameraController.Init();

			bootstrap.Game.Physics.SetTimeSpeed1();
			bootstrap.Input.CameraMoveMode = CameraMovementMode.Pan;

			// Yielding on the nested coroutine suspends setup until the selector has been
			// populated, so the children searched below exist.
			yield return bootstrap.StartCoroutine(bootstrap.Game.HeadsUpDisplay.BodySelectionView.PopulateBodies());

			// Defaults to the first option when no rocky body is found. For example, if only child
			// 2 holds a rocky prefab, index becomes 2.
			int index = 0;
			for (int i = 0; i < bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content.childCount; i++)
			{
				Transform child = bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content.GetChild(i);
				BodyOptionView option = child.GetComponent<BodyOptionView>();
				if (option != null && option.Prefab != null && option.Prefab.SubType == SimpleBody.BodySubType.Rocky)
				{
					index = i;
					break;
				}
			}

			bootstrap.Game.BodyController.Initialize(index);

			bootstrap.Game.IsObservationModeEnabled = false;

			// A zero duration jumps straight to the option, and clearing the velocity stops scroll
			// inertia from drifting away from it.
			bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollTo(index, 0f);
			bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.velocity = Vector2.zero;
			bootstrap.Game.HeadsUpDisplay.BodySelectionView.CameraManager.OnSelectedObjectChanged(bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content.GetChild(index).gameObject);
			bootstrap.Game.HeadsUpDisplay.BodySelectionView.ActiveExtraBodyView = ExtraBodyViewType.None;
			bootstrap.Game.HeadsUpDisplay.BodySelectionView.PreviouslySelectedIndex = index;

			BodySelectionView bodySelectionView = bootstrap.Game.HeadsUpDisplay.BodySelectionView;
			if (bodySelectionView.ActiveExtraBodyView == ExtraBodyViewType.OurSolarSystem)
			{
				Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectImage.texture =
					bodySelectionView.ExtraBodiesView.Selected.BodyImage.texture;
			}
			else if (bodySelectionView.ActiveExtraBodyView == ExtraBodyViewType.Christmas)
			{
				Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectImage.texture =
					bodySelectionView.ExtraSpecialBodiesView.Selected.BodyImage.texture;
			}
			else
			{
				Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectImage.texture =
					bodySelectionView.CameraManager.RenderTextures[0];
			}
			
			bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.MoveRotateToggleButton.SetIsOnImmediately(true, false);
			
			bootstrap.Panels.ScreenBlackOut.alpha = 1f;
			anim = bootstrap.Panels.ScreenBlackOut.DOFade(0f, 0.5f).SetUpdate(true);
			anim.OnComplete(() =>
			{
				bootstrap.Panels.ScreenBlackOut.transform.GetChild(0).gameObject.SetActive(true);
				bootstrap.Panels.ScreenBlackOut.gameObject.SetActive(false);
			});
			anim.Play();
			

			yield return new WaitForSeconds(0.5f);

			// Polls once per frame until the loaded count exactly equals the expected count.
			while (bootstrap.Panels.LoadingView.AssetsLoaded != bootstrap.Panels.LoadingView.AssetsToLoad)
			{
				yield return new WaitForEndOfFrame();
			}
			
			yield return new WaitForSeconds(0.5f);
			// Exit pairs with the Forward call that put the loading view on top at the start.
			bootstrap.Panels.ScreenManager.Exit();

			// Clear existing trails
			foreach (SimpleBody body in bootstrap.Game.Bodies)
			{
				if (body.GetComponent<BodyTrail>() != null)
				{
					body.GetComponent<BodyTrail>().Trail.Clear();
				}
			}
			
			GameSetupSequenceActive = false;
		}
	}
}
