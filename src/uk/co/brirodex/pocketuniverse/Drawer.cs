/*
 * Slides a UI panel in and out along one axis with DOTween. Start caches the RectTransform and
 * calls Initialize, which stores the panel's authored coordinate on the moving axis as the open
 * position. If the panel starts closed, Initialize pushes it one full width or height away,
 * opposite to OpenDirection. Open and Close each build a fresh tween, towards the stored position
 * or back to that offset. They set IsOpen as soon as the tween starts, so ToggleOpen during an
 * animation reverses it. Initialize reads rect, so it depends on Start having cached it first.
 */
using DG.Tweening;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse {
	public class Drawer : MonoBehaviour {

		public enum Direction {
			Left,
			Right,
			Up,
			Down
		}

		public Direction OpenDirection;

		public float Duration = 0.5f;

		public Ease Easing = Ease.OutQuad;

		/// <summary>
		/// Read once by Initialize: false means the authored layout is the open position and the
		/// panel is moved off it at start.
		/// </summary>
		public bool IsOpen = false;

		RectTransform rect;
		Tween openTween;
		Tween closeTween;
		/// <summary>
		/// Open-state x (Left/Right) or y (Up/Down) of anchoredPosition; both tweens are measured
		/// from it.
		/// </summary>
		float originalAnchor;

		// Use this for initialization
		void Start() {
			rect = GetComponent<RectTransform>();

			Initialize();
		}

		public void Initialize() {
			switch (OpenDirection) {
				case Direction.Left: {
						originalAnchor = rect.anchoredPosition.x;
						if (!IsOpen) {
							// Opening leftwards means the closed panel waits to the right; for
							// example anchored x 0 and width 300 gives a closed x of 300, and Open
							// tweens back to 0.
							rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + rect.rect.width, rect.anchoredPosition.y);
						}
						break;
					}
				case Direction.Right: {
						originalAnchor = rect.anchoredPosition.x;
						if (!IsOpen) {
							rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - rect.rect.width, rect.anchoredPosition.y);
						}
						break;
					}
				case Direction.Up: {
						originalAnchor = rect.anchoredPosition.y;
						if (!IsOpen) {
							rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + rect.rect.height);
						}
						break;
					}
				case Direction.Down: {
						originalAnchor = rect.anchoredPosition.y;
						if (!IsOpen) {
							rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - rect.rect.height);
						}
						break;
					}
			}
		}

		public void ToggleOpen() {
			if (IsOpen) {
				Close();
			} else {
				Open();
			}
		}

		public void Open() {
			SetUpOpenTween();
			openTween.Play();
			IsOpen = true;
		}

		public void Close() {
			SetUpCloseTween();
			closeTween.Play();
			IsOpen = false;
		}

		void SetUpOpenTween() {
			// Only the axis for OpenDirection moves; the other coordinate keeps its current value.
			Vector2 targetValue = new Vector2();
			switch (OpenDirection) {
				case Direction.Left: {
						targetValue = new Vector2(originalAnchor, rect.anchoredPosition.y);
						break;
					}
				case Direction.Right: {
						targetValue = new Vector2(originalAnchor, rect.anchoredPosition.y);
						break;
					}
				case Direction.Up: {
						targetValue = new Vector2(rect.anchoredPosition.x, originalAnchor);
						break;
					}
				case Direction.Down: {
						targetValue = new Vector2(rect.anchoredPosition.x, originalAnchor);
						break;
					}
			}
			// SetUpdate(true) runs the tween on unscaled time, so the drawer still animates while
			// Time.timeScale is 0.
			openTween = rect.DOAnchorPos(targetValue, Duration).SetUpdate(true);
			openTween.SetEase(Easing);
		}

		void SetUpCloseTween() {
			Vector2 targetValue = new Vector2();
			switch (OpenDirection) {
				case Direction.Left: {
						// Same offsets as Initialize, so closing returns the panel to exactly
						// where it started when closed.
						targetValue = new Vector2(originalAnchor + rect.rect.width, rect.anchoredPosition.y);
						break;
					}
				case Direction.Right: {
						targetValue = new Vector2(originalAnchor - rect.rect.width, rect.anchoredPosition.y);
						break;
					}
				case Direction.Up: {
						targetValue = new Vector2(rect.anchoredPosition.x, originalAnchor + rect.rect.height);
						break;
					}
				case Direction.Down: {
						targetValue = new Vector2(rect.anchoredPosition.x, originalAnchor - rect.rect.height);
						break;
					}
			}
			closeTween = rect.DOAnchorPos(targetValue, Duration).SetUpdate(true);
			closeTween.SetEase(Easing);
		}
	}
}
