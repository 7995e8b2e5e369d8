/*
 * Demonstrates a slingshot-style body launch with an animated gesture icon while the camera moves
 * to a fixed view. The coroutine hides the tooltip for one real-time second, shows it again, and
 * then starts a looping DOTween sequence. That sequence's callbacks project the icon's on-screen
 * position onto the input movement plane and feed the result into the body controller's launch
 * position and velocity. The stage reports complete four real-time seconds after the loop starts,
 * but the loop itself keeps running until the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using uk.co.lorririo.components;
using Vectrosity;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage13 : TutorialStage
    {
        public TooltipView Tooltip;
        public Image GestureIcon;
        /// <summary>
        /// Set only at the end of Sequence; IsComplete just reports it.
        /// </summary>
        private bool isComplete;
        
        private Vector3 initiatePosition;
        private Vector3 launchPosition;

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
            
            RectTransform rect = GestureIcon.GetComponent<RectTransform>();

            var bs = Bootstrap.GetInstance();
            var cc = bs.Game.CameraController;
            // Declared before the delegate so the delegate can hand itself to OnComplete. It must
            // be assigned before callback first runs, or the sequence would end without repeating.
            TweenCallback oneLoop = null;
            TweenCallback callback = delegate()
            {
                // Each pass schedules the next one, so this check is what ends the loop once the
                // stage is deactivated or disabled.
                if ( !isActiveAndEnabled )
                    return;
                
                // Finishes all running tweens, with their callbacks, before the next pass is
                // built.
                DOTween.CompleteAll( true );
                
                // SetUpdate(true) here and on each tween runs them on unscaled time, so the demo
                // plays whatever the game's time scale is.
                var sequence = DOTween.Sequence().SetUpdate( true );
                var tween = rect.DOAnchorPos( new Vector2( 150, 350 ), 1f ).SetUpdate( true );
                var tween2 = rect.DORotate( new Vector3( 0, 0, 30 ), 0.25f ).SetUpdate( true ).OnComplete(() =>
                {
                    var bodyController = Bootstrap.GetInstance().Game.BodyController;

                    // The UI camera turns the icon's world position into viewport coordinates. The
                    // game camera then casts a ray through that viewport point, and the ray's hit
                    // on the movement plane is the world point under the icon.
                    Vector3 viewportPosition = bs.Game.UICamera.WorldToViewportPoint( rect.transform.position );
                    Ray ray = bs.Game.Camera.ViewportPointToRay( viewportPosition );
                    float entryParam;
                    bs.Input.MovementPlane.Raycast( ray, out entryParam );

                    bodyController.LaunchPosition = ray.GetPoint( entryParam );
                    bodyController.InitiateBodyLaunch();
                });
                var tween3 = rect.DOAnchorPos( new Vector2( -250, -50 ), 1f ).SetUpdate( true ).OnUpdate(() =>
                {
                    var bodyController = Bootstrap.GetInstance().Game.BodyController;

                    Vector3 viewportPosition = bs.Game.UICamera.WorldToViewportPoint( rect.transform.position );
                    Ray ray = bs.Game.Camera.ViewportPointToRay( viewportPosition );
                    float entryParam;
                    bs.Input.MovementPlane.Raycast( ray, out entryParam );
                    
                    // The velocity points from the icon back toward the launch point, scaled by
                    // 0.25. For example, with LaunchPosition (0,0,0) and the icon over (-20,0,0),
                    // the velocity is (5,0,0).
                    bodyController.LaunchVelocity = ( bodyController.LaunchPosition - ray.GetPoint( entryParam ) ) * 0.25f;
                });
                var tween4 = rect.DORotate( new Vector3( 0, 0, 0 ), 0.25f ).SetUpdate( true ).OnComplete(( () =>
                {
                    // Ends the demonstrated launch once the icon has rotated back.
                    bs.Game.BodyController.CancelBodyLaunch();
                }));
                // Steps run in order: move for 1s, press for 0.25s, drag for 1s, release for
                // 0.25s, then pause for 2s, so one pass takes 4.5s.
                sequence.Append( tween );
                sequence.Append( tween2 );
                sequence.Append( tween3 );
                sequence.Append( tween4 );
                sequence.AppendInterval( 2f );
                sequence.OnComplete( oneLoop );
                sequence.Play();
            };
            oneLoop = callback;
            callback();
            
            // The camera targets are set while the first pass is already playing; the loop does
            // not wait for the camera.
            cc.OrbitRotateToAnglesDegrees( 70f, 0f );
            cc.PanToPosition( new Vector3( -60f, 0f, 0f ) );
            cc.VelocityActive = false;
            cc.TransformSmoothly();
            
            // Completion comes four seconds after the loop starts, a little before the first
            // 4.5-second pass ends.
            yield return new WaitForSecondsRealtime(4.0f);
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
