/*
 * Tutorial stage that dims the screen, shows the tooltip and pulses a highlight image, then on
 * cleanup scrolls the body selector to the yellow star. OnInitialize starts the Sequence
 * coroutine. IsComplete stays false for about two seconds of real time: a 1 s wait, then 1 s more
 * after the tooltip appears. Until then the controller's NextStep is ignored. Every wait and tween
 * uses unscaled time, so they run even when Time.timeScale is zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage6 : TutorialStage
    {
        public TooltipView Tooltip;
        public Image Flasher;
        public Image Dimmer;

        private bool isComplete;

        public TutorialStage6()
        {        
        }

        public override void OnInitialize()
        {
            this.isComplete = false;
            this.StartCoroutine(this.Sequence());
        }

        private System.Collections.IEnumerator Sequence()
        {
            this.Tooltip.Hide();

            this.Dimmer.color = this.Dimmer.color.SetA(0f);
            yield return new WaitForSecondsRealtime(1.0f);

            // The dimmer fades from 0 to half opacity over 1 s, started only after the first wait.
            this.Dimmer.DOFade(0.5f, 1f).SetUpdate(true);
            this.Tooltip.Initialize();

            // Declared null first so each delegate can call the other, forming an endless
            // ping-pong between alpha 0.5 and 0 at 1 s per leg.
            System.Action fadeIn = null, fadeOut = null;
            fadeIn = delegate
            {
                // The loop stops at the next leg boundary once the stage is inactive or disabled,
                // so at most one 1 s tween runs after that.
                if (!this.isActiveAndEnabled)
                {
                    return;
                }

                Tweener fadeOutTween = this.Flasher.DOFade(0.5f, 1f).SetUpdate(true).OnComplete(()=>fadeOut());
                fadeOutTween.Play();
            };

            fadeOut = delegate
            {
                if (!this.isActiveAndEnabled)
                {
                    return;
                }

                Tweener fadeInTween = this.Flasher.DOFade(0f, 1f).SetUpdate(true).OnComplete(()=>fadeIn());
                fadeInTween.Play();
            };

            this.Flasher.color = this.Flasher.color.SetA(0f);
            Tweener tween = this.Flasher.DOFade(0.5f, 1f).SetUpdate(true).OnComplete(()=>fadeOut());
            tween.Play();

            yield return new WaitForSecondsRealtime(1f);
    
            this.isComplete = true;
            yield break;
        }

        public override void OnCleanUp()
        {
            ScrollSnap bodyScroller = Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller;

            // focus to Star
            int yellowStarIndex = 0;
            // Counts direct children up to the first with the YellowStar subtype; if it is the
            // third child the index is 2, and with no match the index equals the child count.
            foreach (Transform child in bodyScroller.ScrollRect.content)
            {
                var bodyOption = child.GetComponent<BodyOptionView>();

                if (bodyOption.Prefab.SubType == SimpleBody.BodySubType.YellowStar)
                {
                    break;
                }
                yellowStarIndex++;
            }

            bodyScroller.ScrollTo(yellowStarIndex, 1f);
        }

        public override bool IsComplete()
        {
            return this.isComplete;
        }
    }
}
