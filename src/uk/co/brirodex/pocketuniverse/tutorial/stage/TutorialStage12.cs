/*
 * Orbit-gesture demo built like the pan stage: a looping gesture icon drives the game camera, here
 * by orbiting it through the icon's per-frame movement in viewport space. The stage is complete
 * one second after the loop starts. Cleanup finds the first body option in the HUD's body scroller
 * whose prefab is a Terra planet, selects it and presses the config view's selected button.
 */
using System.Collections;
using DG.Tweening;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage {
	public class TutorialStage12 : TutorialStage {
		
		public TooltipView Tooltip;
		public Image GestureIcon;
		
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
			TweenCallback moveRight = null;
			TweenCallback moveLeft = null;
			

			RectTransform rect = GestureIcon.GetComponent<RectTransform>();
			
			// connect these to a DOTween function
			Bootstrap bootstrap = Bootstrap.GetInstance();
			CameraController cameraController = bootstrap.Game.CameraController;

			// initialized makes the first update only record a start point, so the first orbit
			// step is a real per-frame difference and not a jump from the zero vector.
			bool initialized = false;
			Vector3 currentScreenPosition = Vector3.zero;
			Vector3 previousScreenPosition = Vector3.zero;

			// Velocity is cleared before the loop too, since here the very first tween already
			// drives the camera.
			cameraController.VelocityActive = false;

			TweenCallback onUpdate = delegate {
				Vector3 viewportPosition = bootstrap.Game.UICamera.WorldToViewportPoint(rect.transform.position);
				if (!initialized) {
					currentScreenPosition = viewportPosition;
					initialized = true;
					return;
				}
				previousScreenPosition = currentScreenPosition;
				currentScreenPosition = viewportPosition;
				
				Vector3 deltaPosition = currentScreenPosition - previousScreenPosition;
				// Viewport coordinates run from 0 to 1 across the screen, so the factor of 50
				// scales them to degrees. For example, a frame where the icon moves by (0.02,
				// 0.01) gives OrbitRotateDegrees(-0.5, 1).
				cameraController.OrbitRotateDegrees(-deltaPosition.y * 50, deltaPosition.x * 50);
			};

			moveRight = delegate {
				cameraController.VelocityActive = false;
				
				if (!isActiveAndEnabled) return;
				Sequence sequence = DOTween.Sequence().SetUpdate(true);
				sequence.AppendInterval(1f);
				sequence.Append(rect.DOAnchorPos(new Vector2(300f, 300f), 0.5f).SetUpdate(true));
				sequence.OnUpdate(onUpdate);
				sequence.OnComplete(moveLeft);
				sequence.Play();
			};

			moveLeft = delegate {
				cameraController.VelocityActive = false;
				
				if (!isActiveAndEnabled) return;
				Sequence sequence = DOTween.Sequence().SetUpdate(true);
				sequence.AppendInterval(1f);
				sequence.Append(rect.DOAnchorPos(new Vector2(-300f, -300f), 1f).SetUpdate(true));
				sequence.OnUpdate(onUpdate);
				sequence.OnComplete(moveRight);
				sequence.Play();
			};

			// start animation
			rect.DOAnchorPos(new Vector2(-300f, -300f), 1f).SetUpdate(true).OnUpdate(onUpdate).OnComplete(moveRight).Play();
			yield return new WaitForSecondsRealtime(1f);

			isComplete = true;
		}

		public override void OnCleanUp() {
			
			// Reset the selection
			Bootstrap bootstrap = Bootstrap.GetInstance();
			BodyOptionView[] views = bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content.transform.GetComponentsInChildren<BodyOptionView>();
			for (int index = 0; index < views.Length; index++) {
				BodyOptionView optionView = views[index];
				// Only the first Terra option found is used. If there is none, nothing is
				// selected.
				if (optionView.Prefab.SubType == SimpleBody.BodySubType.Terra) {
					bootstrap.Game.HeadsUpDisplay.BodySelectionView.OnSelectedObjectChanged(optionView.gameObject);
					bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.OnSelectedButtonPress();
					break;
				}
			}
		}

		public override bool IsComplete() {
			return isComplete;
		}
	}
}
