/*
 * Same dim, tooltip and pulsing-highlight sequence as the previous stage, with nothing done on
 * cleanup. OnInitialize resets isComplete and starts Sequence. IsComplete turns true about two
 * seconds of real time later, and until then the controller will not advance.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage7 : TutorialStage
    {
        public TooltipView Tooltip;
        public Image Flasher;
        public Image Dimmer;

        private bool isComplete;

        public TutorialStage7()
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
            // The dimmer fade runs alongside the first 1 s wait, so it reaches 0.5 just as the
            // tooltip appears.
            this.Dimmer.DOFade(0.5f, 1f).SetUpdate(true);
            yield return new WaitForSecondsRealtime(1.0f);

            this.Tooltip.Initialize();

            // Null-initialised so the two delegates can refer to each other; together they loop
            // the flasher between alpha 0.5 and 0, 1 s per leg, until the component is no longer
            // active and enabled.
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

            // Completion comes one more real second after the pulse starts; the pulse keeps
            // looping on its own.
            yield return new WaitForSecondsRealtime(1f);
    
            this.isComplete = true;
            yield break;
        }

        public override void OnCleanUp()
        {
            
        }

        public override bool IsComplete()
        {
            return this.isComplete;
        }
    }
}
