/*
 * Controls for moving a body. Accept returns to edit mode without resetting the move controller.
 * Cancel resets the controller first and then returns. The velocity button asks the controller for
 * a default velocity.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class MoveModeView : MonoBehaviour
    {
        public Button AcceptButton;
        public Button CancelButton;
        public Button GiveVelocityButton;

        void Start()
        {
            AcceptButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.EditMode);
            });

            CancelButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.MoveModeController.Reset();
                Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.EditMode);
            });

            GiveVelocityButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.MoveModeController.GiveDefaultVelocity();
            });
        }

        public void RepositionCameraOnBody(SimpleBody body)
        {
            lorririo.components.CameraController cameraController = Bootstrap.GetInstance().Game.CameraController;
            cameraController.FollowObject(body.GameObject);
            cameraController.ZoomToRadius(body.GameObject.transform.localScale.z * 3f);
            // Frames the body at 90 degrees and three times its z scale. Unlike the edit view, the
            // offset is set to zero here.
            cameraController.OrbitRotateToAnglesDegrees(90, cameraController.XZRotation);
            cameraController.Offset = Vector3.zero;
        }

    }
}
