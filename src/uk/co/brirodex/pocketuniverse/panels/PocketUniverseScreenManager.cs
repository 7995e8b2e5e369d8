/*
 * Builds the DOTween sequences a ScreenManager plays to show, hide and swap panels, and to fade a
 * backdrop. Every sequence runs on unscaled time through SetUpdate(true), so panels still animate
 * while the game is paused. Each sequence sets its starting transform in OnStart and, where a
 * panel leaves, deactivates it in OnComplete. Callers only build the sequence; the transform
 * changes happen once it plays.
 */
using DG.Tweening;
using UnityEngine;
using uk.co.brirodex.pocketuniverse;


namespace uk.co.brirodex.pocketuniverse.panels {

	public class PocketUniverseScreenManager : ScreenManager {

		public float EnterDuration = 0.5f;
		public float ExitDuration = 0.5f;

		/// <summary>
		/// Opens a panel in two equal stages, each half of EnterDuration (0.25s at the default
		/// 0.5): a sliver 0.005 wide grows from zero height to full height, then widens to full
		/// size.
		/// </summary>
		public override Sequence EnterTween (GameObject obj) {
			Sequence animation = DOTween.Sequence().SetUpdate(true);
			RectTransform rect = obj.GetComponent<RectTransform>();

			Tweener firstStageAnimation = rect.DOScale(new Vector3(0.005f, 1, 1), EnterDuration * 0.5f).SetUpdate(true);
			Tweener secondStageAnimation = rect.DOScale(Vector3.one, EnterDuration * 0.5f).SetUpdate(true);

			// Activation and the collapsed start scale are set when the sequence starts, not when
			// it is built, so a panel queued behind another animation is not shown early.
			animation.OnStart(() => {
				obj.SetActive(true);
				rect.localScale = new Vector3(0.005f, 0.0f, 1);
				rect.anchoredPosition = Vector2.zero;
			});

			animation.Append(firstStageAnimation);
			animation.Append(secondStageAnimation);

			return animation;
		}

		public override Sequence ExitTween (GameObject obj) {
			Sequence animation = DOTween.Sequence().SetUpdate(true);
			RectTransform rect = obj.GetComponent<RectTransform>();

			// Each stage lasts half of EnterDuration, the same timing as opening.
			Tweener firstStageAnimation = rect.DOScale(new Vector3(0.005f, 0.0f, 1), EnterDuration * 0.5f).SetUpdate(true);
			Tweener secondStageAnimation = rect.DOScale(new Vector3(0.005f, 1, 1), EnterDuration * 0.5f).SetUpdate(true);
			animation.OnStart(() => {
				rect.anchoredPosition = Vector2.zero;
			});

			// Runs the opening stages in reverse: the panel first narrows to a 0.005-wide sliver,
			// then loses its height.
			animation.Append(secondStageAnimation);
			animation.Append(firstStageAnimation);

			// Deactivation waits until the panel has fully collapsed, and the position is
			// recentred for the next time it opens.
			animation.OnComplete(()=> {
				rect.anchoredPosition = Vector2.zero;
				obj.SetActive(false);
			});

			return animation;
		}

		public override Sequence ForwardTween (GameObject enter, GameObject exit) {

			Sequence animation = DOTween.Sequence().SetUpdate(true);

			RectTransform rectIn = enter.GetComponent<RectTransform>();
			RectTransform rectOut = exit.GetComponent<RectTransform>();

			// 2048 units to either side is used as the off-screen position, measured from the
			// anchor.
			Vector2 offScreenLeft = new Vector2(-2048, 0);
			Vector2 offScreenRight = new Vector2(2048, 0);

			Tween exitTween = DOTween.To(() => rectOut.anchoredPosition, x => rectOut.anchoredPosition = x, offScreenLeft, this.ExitDuration).SetEase(Ease.OutQuad);
			Tween enterTween = DOTween.To(() => rectIn.anchoredPosition, x => rectIn.anchoredPosition = x, Vector2.zero, this.EnterDuration).SetEase(Ease.OutQuad);

			Tweener outDepthTween = rectOut.DOScale(Vector3.one * 0.8f, this.ExitDuration).SetUpdate(true);
			Tweener inDepthTween = rectIn.DOScale(Vector3.one, this.EnterDuration).SetUpdate(true);

			// Resetting both panels at start means a panel left shrunk to 0.8 by an earlier exit
			// still comes back at full size.
			animation.OnStart(()=>{
				enter.SetActive(true);
				rectOut.anchoredPosition = Vector2.zero;
				rectOut.localScale = Vector3.one;
				rectIn.localScale = Vector3.one * 0.8f;
				rectIn.anchoredPosition = offScreenRight;
			});

			// Append starts the outgoing slide, and Join runs the incoming slide and both scale
			// changes alongside it, so all four move together.
			animation.Append(exitTween);
			animation.Join(enterTween);
			animation.Join(outDepthTween);
			animation.Join(inDepthTween);

			// The outgoing panel is moved back to the centre before being hidden, so any later
			// tween that reads its position starts from zero.
			animation.OnComplete(() => {
				rectOut.anchoredPosition = Vector2.zero;
				exit.SetActive(false);
			});

			return animation;
		}

		/// <summary>
		/// Mirror of ForwardTween: the outgoing screen leaves to the right and the incoming one
		/// arrives from the left.
		/// </summary>
		public override Sequence BackTween (GameObject enter, GameObject exit) {

			// Same steps as ForwardTween with the two off-screen sides swapped.
			Sequence animation = DOTween.Sequence().SetUpdate(true);

			RectTransform rectIn = enter.GetComponent<RectTransform>();
			RectTransform rectOut = exit.GetComponent<RectTransform>();

			Vector2 offScreenRight = new Vector2(2048, 0);
			Vector2 offScreenLeft = new Vector2(-2048, 0);

			Tween exitTween = DOTween.To(() => rectOut.anchoredPosition, x => rectOut.anchoredPosition = x, offScreenRight, this.ExitDuration).SetEase(Ease.OutQuad);
			Tween enterTween = DOTween.To(() => rectIn.anchoredPosition, x => rectIn.anchoredPosition = x, Vector2.zero, this.EnterDuration).SetEase(Ease.OutQuad);

			Tweener outDepthTween = rectOut.DOScale(Vector3.one * 0.8f, this.ExitDuration).SetUpdate(true);
			Tweener inDepthTween = rectIn.DOScale(Vector3.one, this.EnterDuration).SetUpdate(true);

			animation.OnStart(()=>{
				enter.SetActive(true);
				rectOut.anchoredPosition = Vector2.zero;
				rectOut.localScale = Vector3.one;
				rectIn.localScale = Vector3.one * 0.8f;
				rectIn.anchoredPosition = offScreenLeft;
			});

			animation.Append(exitTween);
			animation.Join(enterTween);
			animation.Join(outDepthTween);
			animation.Join(inDepthTween);

			animation.OnComplete(() => {
				rectOut.anchoredPosition = Vector2.zero;
				exit.SetActive(false);
			});

			return animation;
		}

		/// <summary>
		/// The backdrop object must carry a DimmerAnimator; its own enter and exit sequences are
		/// returned unchanged.
		/// </summary>
		public override Sequence BackdropEnterTween (GameObject backdrop) {
			DimmerAnimator animator = backdrop.GetComponent<DimmerAnimator>();

			return animator.AnimateEnter();
		}

		public override Sequence BackdropExitTween (GameObject backdrop) {
			DimmerAnimator animator = backdrop.GetComponent<DimmerAnimator>();

			return animator.AnimateExit();
		}
	}
}
