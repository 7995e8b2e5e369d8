/*
 * Tutorial stage that shows the tooltip and animates a tap gesture icon, then on cleanup launches
 * the selected body from the origin and points the game camera at it. Sequence hides the tooltip,
 * waits 1 s of real time, shows it, starts the icon animation and marks the stage complete 1 s
 * later. OnCleanUp performs the launch when the controller moves on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.tutorial.view;

namespace uk.co.brirodex.pocketuniverse.tutorial.stage
{
    public class TutorialStage9 : TutorialStage
    {
        /// <summary>
        /// Instruct to throw the planet
        /// </summary>
        public TooltipView Tooltip;
        public Image TapGestureIcon;

        private bool isComplete;

        public TutorialStage9()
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

            yield return new WaitForSecondsRealtime(1.0f);

            this.Tooltip.Initialize();

            // Null-initialised so the two delegates can call each other. The icon tilts to 30
            // degrees in 0.25 s, returns to 0 in 0.25 s, holds for 1 s and tilts again. That 1.5 s
            // cycle runs until the stage is no longer active and enabled.
            System.Action rotateCW = null, rotateCCW = null;

            rotateCCW = delegate
            {
                if (!this.isActiveAndEnabled)
                {
                    return;
                }

                Sequence seq = DOTween.Sequence().SetUpdate(true);
                seq.AppendInterval(1f);
                seq.Append(this.TapGestureIcon.transform.DORotate(new Vector3(0, 0, 30), 0.25f).SetUpdate(true));
                seq.OnComplete(()=> rotateCW());
                seq.Play();
            };
            
            rotateCW = delegate
            {
                if (!this.isActiveAndEnabled)
                {
                    return;
                }

                Sequence seq = DOTween.Sequence().SetUpdate(true);
                seq.Append(this.TapGestureIcon.transform.DORotate(new Vector3(0, 0, 0), 0.25f).OnComplete(()=> rotateCCW()).SetUpdate(true));
                seq.Play();
            };

            Tweener tween = this.TapGestureIcon.transform.DORotate(new Vector3(0, 0, 30), 0.25f).OnComplete(()=> rotateCW()).SetUpdate(true);
            tween.Play();

            yield return new WaitForSecondsRealtime(1f);
    
            this.isComplete = true;
            yield break;
        }

        public override void OnCleanUp()
        {
            BodyController controller = Bootstrap.GetInstance().Game.BodyController;
            // The launch starts from the world origin.
            controller.LaunchPosition = Vector3.zero;

            controller.InitiateBodyLaunch();
            // The body is read after InitiateBodyLaunch and before LaunchBody, and that reference
            // is what the camera follows.
            SimpleBody body = controller.SelectedBody;
            controller.LaunchBody();
            Bootstrap.GetInstance().Game.CameraController.FollowObject(body.gameObject);
            // The zoom radius is three times the body's x scale, so a scale of 0.5 gives a radius
            // of 1.5.
            Bootstrap.GetInstance().Game.CameraController.ZoomToRadius(body.transform.localScale.x * 3);
        }

        public override bool IsComplete()
        {
            return this.isComplete;
        }
    }
}
