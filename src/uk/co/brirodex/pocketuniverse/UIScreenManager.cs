/*
 * Builds DOTween sequences that animate UI panels and backdrops on unscaled time, so they keep
 * running while Time.timeScale is zero. Each method creates its tweens first, then, where needed,
 * activates the object and forces its start position, scale or alpha. DOTween reads a tween's
 * start value when it first updates, so these forced values become the animation's starting point.
 * Sequences that remove an object deactivate it on completion, and those that move a panel put it
 * back at the centre. Every object passed in must carry a RectTransform, or a CanvasGroup for the
 * backdrop methods.
 */
using UnityEngine;
using DG.Tweening;

namespace uk.co.brirodex.pocketuniverse
{
    public class UIScreenManager : ScreenManager
    {
        /// <summary>
        /// The panel rises from 450 units below its anchor to the anchor while growing from scale 0
        /// to 1 over 0.8 s, easing out.
        /// </summary>
        public override Sequence EnterTween(GameObject obj)
        {
            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            // Get object
            RectTransform rect = obj.GetComponent<RectTransform>();

            // Base vector 2
            Vector2 vector2 = Vector2.zero;

            // Movement from bottom of screen
            Tween movement = DOTween.To(() => rect.anchoredPosition, y => rect.anchoredPosition = y, vector2, 0.8f).SetUpdate(true).SetEase(Ease.OutQuad);

            // Scaling from zero to one
            Tween scale = rect.DOScale(Vector3.one, 0.8f).SetUpdate(true);

            // Enable object
            obj.SetActive(true);

            // These are set after the tweens are built, but because the sequence has not played
            // yet they become the starting values.
            rect.localScale = Vector3.zero;

            rect.anchoredPosition = new Vector2(0 ,-450);

            // Add to tween to the sequence
            sequence.Append(movement);
            // Join makes the scale run alongside the movement, so the whole sequence lasts 0.8 s.
            sequence.Join(scale);

            return sequence;
        }

        /// <summary>
        /// Reverse of EnterTween: the panel slides down to -450 and shrinks to zero with ease-in,
        /// then is recentred and deactivated.
        /// </summary>
        public override Sequence ExitTween(GameObject obj)
        {
            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            // Get object
            RectTransform rect = obj.GetComponent<RectTransform>();

            // Base vector
            Vector2 vector2 = new Vector2(0, -450);

            // Movement to bottom of screen
            Tween movement = DOTween.To(() => rect.anchoredPosition, y => rect.anchoredPosition = y, vector2, 0.8f).SetUpdate(true).SetEase(Ease.InQuad);

            // Scaling from one to zero
            Tween scale = rect.DOScale(Vector3.zero, 0.8f).SetUpdate(true);

            // The panel starts from the centre, whatever position it was left in.
            rect.anchoredPosition = Vector2.zero;

            // Add to tween to the sequence
            sequence.Append(movement);
            sequence.Join(scale);

            // On complete
            sequence.OnComplete(() => {
                // Back to center
                rect.anchoredPosition = Vector2.zero;

                // Disable object
                obj.SetActive(false);
            });
            // Scale is left at zero after completion; EnterTween sets it again before animating.
            return sequence;
        }

        /// <summary>
        /// The outgoing panel slides left to -800 and shrinks to 0.8 while the incoming one arrives
        /// from +800 and grows from 0.8 to 1, with all four tweens sharing the same 0.8 s.
        /// </summary>
        public override Sequence ForwardTween(GameObject enter, GameObject exit)
        {
            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            // Get objects
            RectTransform rectIn = enter.GetComponent<RectTransform>();
            RectTransform rectOut = exit.GetComponent<RectTransform>();

            // Base vector
            Vector2 vector2Left = new Vector2(-800, 0);

            // Horizontal movement and scaling to center and 0.8
            Tween move0 = DOTween.To(() => rectOut.anchoredPosition, x => rectOut.anchoredPosition = x, vector2Left, 0.8f).SetUpdate(true).SetEase(Ease.OutQuad);
            Tween move1 = DOTween.To(() => rectIn.anchoredPosition, x => rectIn.anchoredPosition = x, Vector2.zero, 0.8f).SetUpdate(true).SetEase(Ease.OutQuad);
            Tween scale0 = rectOut.DOScale(Vector3.one * 0.8f, 0.8f).SetUpdate(true);
            Tween scale1 = rectIn.DOScale(Vector3.one, 0.8f).SetUpdate(true);

            // Enable object
            enter.SetActive(true);

            // The outgoing panel starts centred at full size; the incoming one starts off to the
            // right at 0.8.
            rectOut.anchoredPosition = Vector2.zero;

            rectOut.localScale = Vector3.one;
            rectIn.localScale = Vector3.one * 0.8f;

            rectIn.anchoredPosition = new Vector2(800, 0);

            // Add to tween to the sequence
            sequence.Append(move0);
            sequence.Join(move1);
            sequence.Join(scale0);
            sequence.Join(scale1);

            // On complete
            sequence.OnComplete(() => {
                // Back to center
                rectOut.anchoredPosition = Vector2.zero;

                // Disable object
                exit.SetActive(false);
            });
            // The outgoing panel keeps scale 0.8 after completion; every entry path sets scale
            // again before animating.
            return sequence;
        }

        /// <summary>
        /// Mirror of ForwardTween: the outgoing panel moves right to +800 and the incoming one
        /// comes from -800.
        /// </summary>
        public override Sequence BackTween(GameObject enter, GameObject exit)
        {
            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            // Get objects
            RectTransform rectIn = enter.GetComponent<RectTransform>();
            RectTransform rectOut = exit.GetComponent<RectTransform>();

            // Base vector
            Vector2 vector2Right = new Vector2(800, 0);

            // Horizontal movement and scaling to center and 0.8
            Tween move0 = DOTween.To(() => rectOut.anchoredPosition, x => rectOut.anchoredPosition = x, vector2Right, 0.8f).SetUpdate(true).SetEase(Ease.OutQuad);
            Tween move1 = DOTween.To(() => rectIn.anchoredPosition, x => rectIn.anchoredPosition = x, Vector2.zero, 0.8f).SetUpdate(true).SetEase(Ease.OutQuad);
            Tween scale0 = rectOut.DOScale(Vector3.one * 0.8f, 0.8f).SetUpdate(true);
            Tween scale1 = rectIn.DOScale(Vector3.one, 0.8f).SetUpdate(true);

            // Enable object
            enter.SetActive(true);

            rectOut.anchoredPosition = Vector2.zero;

            rectOut.localScale = Vector3.one;
            rectIn.localScale = Vector3.one * 0.8f;

            rectIn.anchoredPosition = new Vector2(-800, 0);

            // Add to tween to the sequence
            sequence.Append(move0);
            sequence.Join(move1);
            sequence.Join(scale0);
            sequence.Join(scale1);

            // On complete
            sequence.OnComplete(() => {
                // Back to center
                rectOut.anchoredPosition = Vector2.zero;

                // Disable object
                exit.SetActive(false);
            });
            return sequence;
        }

        /// <summary>
        /// Fades the backdrop's CanvasGroup from 0 to 1 in 0.5 s.
        /// </summary>
        public override Sequence BackdropEnterTween(GameObject backdrop)
        {
            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            CanvasGroup canvasGroup = backdrop.GetComponent<CanvasGroup>();

            Tween fade = canvasGroup.DOFade(1, 0.5f).SetUpdate(true);

            backdrop.SetActive(true);

            canvasGroup.alpha = 0f;

            sequence.Append(fade);

            return sequence;
        }

        /// <summary>
        /// Fades the backdrop from 1 to 0 in 0.5 s, then deactivates it.
        /// </summary>
        public override Sequence BackdropExitTween(GameObject backdrop)
        {
            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            CanvasGroup canvasGroup = backdrop.GetComponent<CanvasGroup>();

            Tween fade = canvasGroup.DOFade(0, 0.5f).SetUpdate(true);

            // The backdrop is activated first so the fade is visible even if it was inactive, and
            // its alpha is forced to 1 as the start.
            backdrop.SetActive(true);

            canvasGroup.alpha = 1f;

            sequence.Append(fade);

            sequence.OnComplete(() => {
                backdrop.SetActive(false);
            });

            return sequence;
        }
    }
}
