/*
 * Pulses a canvas group in the same way as the other flasher stages, and on alternate fade-outs
 * presses the heads-up display's time drawer button from code. The stage completes one second
 * after the pulse starts, and cleanup hides the edit button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage19 : TutorialStage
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
            
            TweenCallback fadeIn = null;
            TweenCallback fadeOut = null;
            // Counts fade-outs; it is captured by fadeOut and shared across all of its calls.
            int i = 0;
            fadeOut = delegate()
            {
                if ( !isActiveAndEnabled )
                    return;
                Tween tween = Flasher.DOFade( 0, 1 ).SetUpdate( true ).OnComplete( fadeIn );
                tween.Play();
                
                // Fade-outs come every two seconds and only even counts press the button. Calls
                // with i at 0, 2 and 4 press it, one second, five seconds and nine seconds after
                // tweenInit starts.
                if ( i % 2 == 0 )
                    Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeDrawerButton.onClick.Invoke();
                i++;
            };
            fadeIn = delegate()
            {
                if ( !isActiveAndEnabled )
                    return;
                Tween tween = Flasher.DOFade( 0.5f, 1 ).SetUpdate( true ).OnComplete( fadeOut );
                tween.Play();
            };

            Flasher.alpha = 0;
            Tween tweenInit = Flasher.DOFade( 0.5f, 1 ).SetUpdate( true ).OnComplete( fadeOut );
            tweenInit.Play();
            
            yield return new WaitForSecondsRealtime(1.0f);
            isComplete = true;
        }

        public override void OnCleanUp()
        {
            // Hides the same edit button that the stage 15 cleanup made visible.
            Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.gameObject.SetActive( false );
        }
    
        public override bool IsComplete()
        {
            return isComplete;
        }
    }
}
