/*
 * Tutorial stage that fades a dimming canvas group, shows the tooltip and pulses a highlight. On
 * cleanup it selects the yellow star in the body selector and presses its select controls.
 * Sequence keeps the same timing as the neighbouring stages: a 1 s real-time wait while the dimmer
 * fades, then the tooltip and pulse, then completion 1 s later. OnCleanUp runs when the controller
 * advances past this stage, so the star is picked at that moment.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage8 : TutorialStage
    {
        /// <summary>
        /// Spawn Star
        /// </summary>
        public TooltipView Tooltip;
        public Image Flasher;
        /// <summary>
        /// A CanvasGroup here, so its alpha fades the whole group rather than a single image.
        /// </summary>
        public CanvasGroup Dimmer;

        private bool isComplete;

        public TutorialStage8()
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

            this.Dimmer.alpha = 0f;
            this.Dimmer.DOFade(0.5f, 1f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(1.0f);

            this.Tooltip.Initialize();

            // Mutually referencing delegates: the flasher climbs to 0.5 alpha in 1 s, falls to 0
            // in 1 s and repeats, stopping at a leg boundary once this stage is inactive or
            // disabled.
            System.Action fadeIn = null, fadeOut = null;
            fadeIn = delegate
            {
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
            Bootstrap bootstrap = Bootstrap.GetInstance();
            // load planet
            BodyOptionView[] list = bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content.transform.GetComponentsInChildren<BodyOptionView>();
            foreach (var child in list)
            {
                // The first yellow star found becomes the selected object and its config button is
                // pressed; later matches are ignored.
                if (child.Prefab.SubType == SimpleBody.BodySubType.YellowStar)
                {
                    bootstrap.Game.HeadsUpDisplay.BodySelectionView.OnSelectedObjectChanged(child.gameObject);
                    bootstrap.Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.OnSelectedButtonPress();
                    break;
                }
            }
            // Invoked whether or not a yellow star was found, so the select button's listeners
            // always run on leaving this stage.
            bootstrap.Game.HeadsUpDisplay.BodySelectionView.SelectButton.onClick.Invoke();
        }

        public override bool IsComplete()
        {
            return this.isComplete;
        }
    }
}
