/*
 * Loops a double-tap hint on an icon after hiding the tooltip for one second, and marks the stage
 * complete one second after the loop starts. On cleanup, the camera follows the universe's first
 * child and zooms relative to that body's size, and the heads-up display's edit button is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage15 : TutorialStage
    {
        public TooltipView Tooltip;
        public Image TapGestureIcon;
        private bool isComplete;

        public override void OnInitialize()
        {
            isComplete = false;
            StartCoroutine(Sequence());
        }
        
        private IEnumerator Sequence()
        {
            Tooltip.Hide();
            yield return new WaitForSecondsRealtime(1f);
            Tooltip.Initialize();
            
            TweenCallback oneLoop = null;
            TweenCallback callback = delegate()
            {
                // Stops rescheduling once the stage is disabled, which ends the loop.
                if ( !isActiveAndEnabled )
                    return;
                
                var sequence = DOTween.Sequence().SetUpdate( true );
                var tween1 =  TapGestureIcon.transform.DORotate( new Vector3( 0, 0, -30 ), 0.25f ).SetUpdate( true );
                var tween2 =  TapGestureIcon.transform.DORotate( new Vector3( 0, 0, 0 ), 0.25f ).SetUpdate( true );
                var tween3 =  TapGestureIcon.transform.DORotate( new Vector3( 0, 0, -30 ), 0.25f ).SetUpdate( true );
                var tween4 =  TapGestureIcon.transform.DORotate( new Vector3( 0, 0, 0 ), 0.25f ).SetUpdate( true );

                // Each pass is a 1s pause followed by two taps, each tap rotating to -30 and back
                // at 0.25s per step, giving 2s per pass.
                sequence.AppendInterval( 1 );
                sequence.Append( tween1  );
                sequence.Append( tween2 );
                sequence.Append( tween3 );
                sequence.Append( tween4 );
                sequence.OnComplete( oneLoop );
                sequence.Play();
            };
            oneLoop = callback;
            callback();
            
            yield return new WaitForSecondsRealtime(1f);
            isComplete = true;
        }

        public override void OnCleanUp()
        {
            var cameraController = Bootstrap.GetInstance().Game.CameraController;

            var universe = Bootstrap.GetInstance().Game.Universe;
            // Assumes the universe has at least one child; the first child is taken as the body to
            // focus on.
            var firstBody = universe.GetChild( 0 ).gameObject;
            Bootstrap.GetInstance().Game.CameraController.FollowObject( firstBody );
            
            Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.gameObject.SetActive( true );
            // The zoom radius is three times the body's x scale, so a body scaled 10 gives a
            // radius of 30.
            cameraController.ZoomToRadius( firstBody.transform.localScale.x * 3f );
            // Called only after both the follow target and the zoom are set.
            cameraController.TransformSmoothly();
        }
    
        public override bool IsComplete()
        {
            return isComplete;
        }
    }
}
