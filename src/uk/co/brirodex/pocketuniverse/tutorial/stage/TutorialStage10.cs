/*
 * Pan-gesture demo. After a one-second realtime pause it loops a gesture icon diagonally back and
 * forth, and each tween update pans the game camera by the world-space shift under the icon, as a
 * finger drag would. Two callbacks each start the other on completion, and both stop once the
 * stage is no longer active. The stage reports complete three seconds after the first move starts,
 * while the loop keeps running.
 */
using System.Collections;
using DG.Tweening;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.input;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage {
	public class TutorialStage10 : TutorialStage {
		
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
			InputController input = bootstrap.Input;
			CameraController cameraController = bootstrap.Game.CameraController;
			// The first onUpdate call only stores a start point. Later calls pan by the previous
			// minus the current world point, so the scene follows the icon like a dragged view.
			Vector3? currentWorldPosition = null;
			Vector3? previousWorldPosition = null;

			TweenCallback onUpdate = delegate {
				Vector3 uiPosition = bootstrap.Game.UICamera.WorldToScreenPoint(rect.transform.position);
				if (!currentWorldPosition.HasValue) {
					currentWorldPosition = input.ScreenToWorldPosition(uiPosition);
					return;
				}
				previousWorldPosition = currentWorldPosition;
				currentWorldPosition = input.ScreenToWorldPosition(uiPosition);

				if (previousWorldPosition.HasValue && currentWorldPosition.HasValue) {
					Vector3 deltaPosition = previousWorldPosition.Value - currentWorldPosition.Value;
					cameraController.Pan(deltaPosition);
				}
			};
			
			moveRight = delegate {
				// Camera velocity is cleared on every leg so the scripted pans carry no momentum.
				// This runs even when the loop is about to stop.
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
			rect.DOAnchorPos(new Vector2(-300f, -300f), 1f).SetUpdate(true).OnComplete(moveRight).Play();
			yield return new WaitForSecondsRealtime(3f);

			isComplete = true;
		}

		public override void OnCleanUp() {
		}

		public override bool IsComplete() {
			return isComplete;
		}
	}
}
