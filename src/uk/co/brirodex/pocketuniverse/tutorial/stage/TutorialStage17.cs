/*
 * Pulses a canvas group's alpha between 0 and 0.5, one second each way, starting once the tooltip
 * is shown again after a one-second hide. The stage completes one second after the pulse begins,
 * and cleanup does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage17 : TutorialStage
    {
        public TooltipView Tooltip;
        public CanvasGroup Flasher;
        private bool isComplete;

        public override void OnInitialize()
        {
            isComplete = false;
            StartCoroutine(Sequence());
        }
        
        private IEnumerator Sequence()
        {
            Tooltip.Hide();
            yield return new WaitForSecondsRealtime(1.0f);
            Tooltip.Initialize();
            
            // Null until assigned below. fadeOut reads this variable when it runs, after
            // tweenInit's first fade, and by then it is set.
            TweenCallback fadeIn = null;
            TweenCallback fadeOut = delegate()
            {
                if ( !isActiveAndEnabled )
                    return;
                Tween tween = Flasher.DOFade( 0, 1 ).SetUpdate( true ).OnComplete( fadeIn );
                tween.Play();
            };
            fadeIn = delegate()
            {
                if ( !isActiveAndEnabled )
                    return;
                Tween tween = Flasher.DOFade( 0.5f, 1 ).SetUpdate( true ).OnComplete( fadeOut );
                tween.Play();
            };

            // A CanvasGroup's alpha fades every graphic under it together; resetting it to 0 makes
            // the first fade start from hidden.
            Flasher.alpha = 0;
            Tween tweenInit = Flasher.DOFade( 0.5f, 1 ).SetUpdate( true ).OnComplete( fadeOut );
            tweenInit.Play();
            
            yield return new WaitForSecondsRealtime(1.0f);
            isComplete = true;
        }

        public override void OnCleanUp()
        {

        }
    
        public override bool IsComplete()
        {
            return isComplete;
        }
    }
}
