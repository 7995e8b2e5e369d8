/*
 * Loops a pinch gesture hint by crossfading two icons on unscaled time. The stage reports complete
 * after two real-time seconds, while the loop continues until the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage14 : TutorialStage
    {
        public TooltipView Tooltip;
        public Image PinchIconIn;
        public Image PinchIconOut;
        private bool isComplete;

        public override void OnInitialize()
        {
            isComplete = false;
            StartCoroutine(Sequence());
        }
        
        private IEnumerator Sequence()
        {
            // These start values are the reverse of the first crossfade's targets, so the first
            // pass fades the in-icon up and the out-icon down.
            PinchIconIn.color = PinchIconIn.color.SetA( 0 );
            PinchIconOut.color = PinchIconOut.color.SetA( 1 );
            
            // Assigned just before the first call, so each finished sequence starts the next one.
            TweenCallback oneLoop = null;
            TweenCallback callback = delegate()
            {
                if ( !isActiveAndEnabled )
                    return;
                
                var sequence = DOTween.Sequence().SetUpdate( true );
                var tween1 = PinchIconIn.DOFade( 1, 1f ).SetUpdate( true );
                var tween2 = PinchIconOut.DOFade( 0, 1f ).SetUpdate( true );
                var tween3 = PinchIconIn.DOFade( 0, 1f ).SetUpdate( true );
                var tween4 = PinchIconOut.DOFade( 1, 1f ).SetUpdate( true );

                // Join runs each fade alongside the one appended before it, so a pass is two 1s
                // crossfades, 2s in total.
                sequence.Append( tween1  );
                sequence.Join( tween2 );
                sequence.Append( tween3 );
                sequence.Join( tween4 );
                sequence.OnComplete( oneLoop );
                sequence.Play();
            };
            oneLoop = callback;
            callback();
            
            yield return new WaitForSecondsRealtime(2.0f);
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
