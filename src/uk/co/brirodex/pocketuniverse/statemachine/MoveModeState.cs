/*
 * Puts the edited body into move mode. The move view and controller are shown, the camera is
 * repositioned on the body and stops following it, the grid is forced on, the body's trail is
 * hidden and camera input switches to panning. On exit the camera follows the body again, the
 * predicted path is removed, and grid visibility and camera mode are restored from fields saved on
 * entry.
 */
using uk.co.brirodex.pocketuniverse.input;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using uk.co.brirodex.pocketuniverse;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class MoveModeState : State
    {
        /// <summary>
        /// Grid setting and camera mode captured on entry; exit depends on them having been set.
        /// </summary>
        private bool isGridEnabled;

        private CameraMovementMode cameraMoveMode;

        public override void OnStateEnter()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            bootstrap.Game.HeadsUpDisplay.MoveModeView.gameObject.SetActive(true);
            bootstrap.Game.HeadsUpDisplay.MoveModeView.RepositionCameraOnBody(bootstrap.Game.BodyController.EditingBody);
            bootstrap.Game.CameraController.UnfollowObject();

            // Saves the grid setting rather than the grid's active state, so on exit the grid
            // shows exactly when the setting is on.
            isGridEnabled = bootstrap.Settings.GridEnabled;
            bootstrap.Game.Grid.gameObject.SetActive(true);

            bootstrap.Game.HeadsUpDisplay.MoveModeController.gameObject.SetActive(true);
            // Init is called after the controller object has been activated.
            bootstrap.Game.HeadsUpDisplay.MoveModeController.Init();

            SimpleBody editingBody = bootstrap.Game.BodyController.EditingBody;

            BodyTrail trail = editingBody.GetComponent<BodyTrail>();
            if (trail != null)
            {
                trail.Trail.enabled = false;
            }

            cameraMoveMode = bootstrap.Input.CameraMoveMode;
            Bootstrap.GetInstance().Input.CameraMoveMode = CameraMovementMode.Pan;
        }

        public override void OnStateExit()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            bootstrap.Game.CameraController.FollowObject(bootstrap.Game.BodyController.EditingBody.gameObject);
            bootstrap.Game.HeadsUpDisplay.MoveModeView.gameObject.SetActive(false);
            bootstrap.Game.HeadsUpDisplay.MoveModeController.Hide();
            bootstrap.Game.HeadsUpDisplay.MoveModeController.gameObject.SetActive(false);
            bootstrap.Game.Grid.gameObject.SetActive(isGridEnabled);
            bootstrap.Game.Physics.PathPredictor.RemovePath();

            SimpleBody editingBody = bootstrap.Game.BodyController.EditingBody;
            if (bootstrap.Settings.TrailsEnabled)
            {
                BodyTrail trail = editingBody.GetComponent<BodyTrail>();
                if (trail != null)
                {
                    trail.Trail.enabled = true;
                    trail.Trail.Clear();
                }
            }

            bootstrap.Input.CameraMoveMode = cameraMoveMode;
        }
    }
}
