/*
 * Shows the tooltip after one second and then pulses a canvas group between alpha 0 and 0.5 on
 * unscaled time, completing one second later. Cleanup triggers the edit mode view's play button
 * listeners from code.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage18 : TutorialStage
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
            
            // Declared as null so fadeOut can capture it; it is filled in before tweenInit
            // completes.
            TweenCallback fadeIn = null;
            TweenCallback fadeOut = delegate()
            {
                // Checked before each fade so the pulse chain stops once the stage is turned off.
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

            // Starts from hidden, so the first fade always goes from 0 to 0.5.
            Flasher.alpha = 0;
            Tween tweenInit = Flasher.DOFade( 0.5f, 1 ).SetUpdate( true ).OnComplete( fadeOut );
            tweenInit.Play();
            
            yield return new WaitForSecondsRealtime(1.0f);
            isComplete = true;
        }

        public override void OnCleanUp()
        {
            // Invoke runs the button's onClick listeners directly, as if the button had been
            // pressed, without any input event.
            Bootstrap.GetInstance().Game.HeadsUpDisplay.EditModeView.PlayButton.onClick.Invoke();
        }
    
        public override bool IsComplete()
        {
            return isComplete;
        }
    }
}
