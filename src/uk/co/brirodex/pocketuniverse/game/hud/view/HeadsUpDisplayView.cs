/*
 * The main in-game HUD. Start wires each button to its action: state changes for pause, body
 * selection and journal, the physics controller's four time speeds, screenshots, cycling bodies
 * and toggling observation mode. The edit button opens editing for the body the camera follows,
 * through the same handler as a long press. It hides itself when nothing is followed. The
 * move/rotate toggle switches the input's camera mode.
 */
using uk.co.brirodex.pocketuniverse.input;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class HeadsUpDisplayView : MonoBehaviour
    {
        public Button PauseMenuButton;
        public Button BodySelectButton;
        public RawImage BodySelectImage;
        public ToggleButton MoveRotateToggleButton;
        public Button ScreenshotButton;
        public Button JournalButton;
        public Button TimeSpeed0Button;
        public Button TimeSpeed1Button;
        public Button TimeSpeed2Button;
        public Button TimeSpeed3Button;
        public NotificationsView NotificationsView;

        public Button TimeDrawerButton;

        public GameObject BodyRecycleArea;
        public Image BodyLoadingIndicatorImage;
        public RectTransform BodyLoadingIndicatorRect;

        public Button EditButton;
        public Button CycleBodiesButton;
        public Button ObservationModeButton;

        public Image LeftDockImage;

        void Start()
        {
            PauseMenuButton.onClick.AddListener(Pause);

            BodySelectButton.onClick.AddListener(OpenBodySelection);

            MoveRotateToggleButton.OnToggle.AddListener(ToggleCameraMode);

            JournalButton.onClick.AddListener(OpenJournal);

            // The physics controller is read once here, so the speed buttons stay bound to the
            // instance present at Start.
            PhysicsController PCtrl = Bootstrap.GetInstance().Game.Physics;
            TimeSpeed0Button.onClick.AddListener(PCtrl.SetTimeSpeed0);
            TimeSpeed1Button.onClick.AddListener(PCtrl.SetTimeSpeed1);
            TimeSpeed2Button.onClick.AddListener(PCtrl.SetTimeSpeed2);
            TimeSpeed3Button.onClick.AddListener(PCtrl.SetTimeSpeed3);

            ScreenshotButton.onClick.AddListener(delegate { Bootstrap.GetInstance().Game.ScreenshotController.TakeScreenshot(); });

            EditButton.onClick.AddListener(delegate { 
                GameObject obj = Bootstrap.GetInstance().Game.CameraController.FollowedObject;
                if (obj != null)
                {
                    // Routes through the input's long-press handler, so editing starts the same
                    // way as pressing and holding a body.
                    Bootstrap.GetInstance().Input.OnLongPressBody(obj);
                }
                else
                {
                    EditButton.gameObject.SetActive(false);
                }
            });

            CycleBodiesButton.onClick.AddListener(delegate { Bootstrap.GetInstance().Game.CycleBodies(); });

            ObservationModeButton.onClick.AddListener(delegate
            {
                Bootstrap bootstrap = Bootstrap.GetInstance();
                // Each click flips observation mode.
                bootstrap.Game.IsObservationModeEnabled = !bootstrap.Game.IsObservationModeEnabled;
            });
        }

        public void Pause()
        {
            Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.PauseMenu);
        }

        public void OpenBodySelection()
        {
            Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.BodySelect);
        }
        
        public void CloseBodySelection()
        {
            // Returns the state machine to the state active before this one.
            Bootstrap.GetInstance().StateMachine.TransitionBack();
        }

        public void OpenJournal()
        {
            Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.Journal);
        }
        
        public void ToggleCameraMode(bool isOn)
        {
            InputController input = Bootstrap.GetInstance().Input;
            // Toggle on means pan, off means rotate.
            input.CameraMoveMode = isOn ? CameraMovementMode.Pan : CameraMovementMode.Rotate;
        }

        public void EnableObservationMode(bool enabled)
        {
            // Observation mode hides the body select button; turning it off shows the button
            // again.
            BodySelectButton.gameObject.SetActive(!enabled);
        }
    }
}
