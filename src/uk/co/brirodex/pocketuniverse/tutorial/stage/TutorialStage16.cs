/*
 * Pulses a flasher image between alpha 0 and 0.5 once the tooltip reappears, and completes one
 * second after the pulse starts. On cleanup, if the camera is following an object, that object's
 * SimpleBody becomes the body being edited and the state machine moves to edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage16 : TutorialStage
    {
        public TooltipView Tooltip;
        public Image Flasher;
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

            // Declared first so fadeOut can chain to it. It is assigned before tweenInit's
            // one-second fade completes and first calls fadeOut.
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

            // Alpha is reset to 0 so the first fade runs from hidden to half visible; after that,
            // each half cycle lasts one second.
            Flasher.color = Flasher.color.SetA( 0 );
            Tween tweenInit = Flasher.DOFade( 0.5f, 1 ).SetUpdate( true ).OnComplete( fadeOut );
            tweenInit.Play();
            
            yield return new WaitForSecondsRealtime(1.0f);
            isComplete = true;
        }

        public override void OnCleanUp()
        {
            var firstBody = Bootstrap.GetInstance().Game.CameraController.FollowedObject;
            // When nothing is being followed, no editing body is set and edit mode is not entered.
            if ( firstBody != null )
            {
                // EditingBody is set before the transition, so it is already chosen when edit mode
                // begins.
                Bootstrap.GetInstance().Game.BodyController.EditingBody = firstBody.GetComponent<SimpleBody>();
                Bootstrap.GetInstance().StateMachine.TransitionToState( GameState.EditMode );
            }
        }
    
        public override bool IsComplete()
        {
            return isComplete;
        }
    }
}
