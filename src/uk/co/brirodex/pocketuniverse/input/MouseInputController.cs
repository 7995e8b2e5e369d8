/*
 * Turns mouse input into camera moves, body placement and launch, and long-press or double-click
 * actions on a body, using the controllers reached through the shared Bootstrap instance. Each
 * frame, Update handles camera input first and skips it while the pointer is over a UI element:
 * the wheel zooms, the right button rotates or pans depending on the camera mode, and the middle
 * button rotates. It then runs tap detection on a body under the pointer. Last, it runs a press,
 * drag and release sequence that starts, aims and launches a body through BodyController. The
 * fields carry gesture state between frames, so a press frame must set them before later held and
 * release frames read them.
 */
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.settings;
using UnityEngine;
using UnityEngine.EventSystems;

namespace uk.co.brirodex.pocketuniverse.input {
    /**
     * Implements the handling of mouse input
     */
    public class MouseInputController : MonoBehaviour {
        /// <summary>
        /// Screen position from the previous frame while a camera drag button is held; the right
        /// and middle buttons share it.
        /// </summary>
        private Vector3 lastMousePosition;
        /// <summary>
        /// True from InitiateBodyLaunch until launch or cancel; while true, tap detection is
        /// skipped and the placement block always runs.
        /// </summary>
        private bool isBodyPlaced;
        /// <summary>
        /// Seconds left before a held press over a body counts as a long press; counted with
        /// unscaled time, so the game's time scale does not affect it.
        /// </summary>
        private float longPressTimeRemaining;
        /// <summary>
        /// Window in seconds for a second release to count as a double tap; it only counts down
        /// while tapCount is exactly 1.
        /// </summary>
        private float doubleTapTimeRemaining;
        /// <summary>
        /// Set on a press over a body and cleared when the button is released or the long press
        /// fires, so one press fires LongPress at most once.
        /// </summary>
        private bool longPressActive;
        /// <summary>
        /// Releases over a body in the current double-tap window.
        /// </summary>
        private int tapCount;

        /**
         * Check if body placement is possible (not over a UI element, etc...)
         */
        private bool CanPlaceBody {
            // Placement needs the shared input controller's permission and a pointer that is not
            // over a UI element known to the EventSystem.
            get { return Bootstrap.GetInstance().Input.CanPlaceBody && !EventSystem.current.IsPointerOverGameObject(); }
        }

        /**
         * Called every frame to process any input
         */
        private void Update() {
            Bootstrap bs = Bootstrap.GetInstance();
            BodyController bc = bs.Game.BodyController;
            CameraController cc = bs.Game.CameraController;
            InputController input = bs.Input;
            SettingsController settings = bs.Settings;

            // Stops touches from being reported as mouse buttons, so the mouse checks below react
            // only to real mouse input.
            Input.simulateMouseWithTouches = false;

            // Process mouse input
            if (!EventSystem.current.IsPointerOverGameObject()) {
                // Process mouse wheel scrolling
                if (Mathf.Abs(Input.mouseScrollDelta.y) > 0) {
                    // Zoom is scaled by the camera radius so a wheel step changes distance in
                    // proportion; e.g. delta 1, sensitivity 1 and radius 100 give 1 × 0.001 × 1 ×
                    // 100 = 0.1.
                    const float sensitivity = 0.001f;
                    float scrollAmount = Input.mouseScrollDelta.y * sensitivity * settings.Sensitivity;
                    cc.Zoom(scrollAmount * cc.Radius);
                }

                // Process right mouse button depending on camera mode
                switch (input.CameraMoveMode) {
                    case CameraMovementMode.Rotate:
                        // Handle mouse button press
                        if (Input.GetMouseButtonDown(1)) {
                            // Storing the start position is needed so the first held frame
                            // measures from this press and not from a stale position; camera
                            // velocity is suspended while the drag steers the camera directly.
                            lastMousePosition = Input.mousePosition;
                            Bootstrap.GetInstance().Game.CameraController.VelocityActive = false;
                        }
                        else {
                            if (Input.GetMouseButton(1)) {
                                // Handle camera rotation
                                Vector3 positionDelta = Input.mousePosition - lastMousePosition;
                                // Rotation is 0.1 degrees per pixel times sensitivity: vertical
                                // motion, negated, gives the first angle and horizontal motion the
                                // second; e.g. 20 px right at sensitivity 1 gives 2 degrees.
                                cc.OrbitRotateDegrees(-positionDelta.y * 0.1f * settings.Sensitivity, positionDelta.x * 0.1f * settings.Sensitivity);

                                // Update mouse position on last frame
                                lastMousePosition = Input.mousePosition;
                            }

                            // Re-enable velocity control
                            if (Input.GetMouseButtonUp(1)) {
                                // Camera velocity resumes only on the release frame.
                                Bootstrap.GetInstance().Game.CameraController.VelocityActive = true;
                            }
                        }

                        break;

                    case CameraMovementMode.Pan:
                        // Handle mouse button press
                        if (Input.GetMouseButtonDown(1)) {
                            lastMousePosition = Input.mousePosition;
                            Bootstrap.GetInstance().Game.CameraController.VelocityActive = false;
                        }
                        else {
                            if (Input.GetMouseButton(1)) {
                                // Handle camera panning
                                Vector3? worldPosition = input.ScreenToWorldPosition(Input.mousePosition.ToVector2());
                                Vector3? worldPositionPrev = input.ScreenToWorldPosition(lastMousePosition.ToVector2());
                                if (worldPosition != null && worldPositionPrev != null) {
                                    Vector3 worldPositionDelta = (Vector3)worldPositionPrev - (Vector3)worldPosition;

                                    cc.Pan(worldPositionDelta);
                                }

                                // Update mouse position on last frame
                                lastMousePosition = Input.mousePosition;
                            }

                            // Re-enable velocity control
                            if (Input.GetMouseButtonUp(1)) {
                                Bootstrap.GetInstance().Game.CameraController.VelocityActive = true;
                            }
                        }

                        break;
                }

                // Process middle mouse button always
                // Handle mouse button press
                if (Input.GetMouseButtonDown(2)) {
                    lastMousePosition = Input.mousePosition;
                    Bootstrap.GetInstance().Game.CameraController.VelocityActive = false;
                }
                else {
                    if (Input.GetMouseButton(2)) {
                        // Handle camera rotation
                        Vector3 positionDelta = Input.mousePosition - lastMousePosition;
                        cc.OrbitRotateDegrees(-positionDelta.y * 0.1f * settings.Sensitivity, positionDelta.x * 0.1f * settings.Sensitivity);

                        // Update mouse position on last frame
                        lastMousePosition = Input.mousePosition;
                    }

                    // Re-enable velocity control
                    if (Input.GetMouseButtonUp(2)) {
                        Bootstrap.GetInstance().Game.CameraController.VelocityActive = true;
                    }
                }
            }

            // A Power prefab lets a press over an existing body start a placement, which bypasses
            // the usual rule.
            SimpleBodyPrefab activeBodyPrefab = bs.Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.BodyPrefab;

            // Handle body touching
            Vector3? worldPosition2 = input.ScreenToWorldPosition(Input.mousePosition.ToVector2());
            // Tap detection runs only when no placement is in progress and a body is under the
            // pointer.
            if (!isBodyPlaced && input.BodyUnderPointer != null) {
                // Start long and double tap detections
                if (Input.GetMouseButtonDown(0)) {
                    // Each press restarts both timers: 1 second for a long press and 0.5 seconds
                    // for the double-tap window.
                    longPressTimeRemaining = 1f;
                    doubleTapTimeRemaining = 0.5f;
                    longPressActive = true;
                }
                else if (Input.GetMouseButton(0)) {
                    if (longPressActive) {
                        longPressTimeRemaining -= Time.unscaledDeltaTime;
                        // LongPress clears longPressActive, so this cannot fire again during the
                        // same hold.
                        if (longPressTimeRemaining < 0) {
                            LongPress();
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0)) {
                    tapCount++;
                    if (longPressActive) {
                        ResetLongPress();
                    }
                }

            }

            // Handle body placement
            if (isBodyPlaced || input.BodyUnderPointer == null || (activeBodyPrefab != null && activeBodyPrefab.Type == SimpleBody.BodyType.Power)) {
                // Handle mouse button press
                if (Input.GetMouseButtonDown(0) && !isBodyPlaced) {
                    // Only allow body launch in specific cases
                    if ((activeBodyPrefab != null && activeBodyPrefab.Type == SimpleBody.BodyType.Power) || bs.Game.BodyController.SelectedBody != null || bs.Game.HeadsUpDisplay.BodySelectionView.ActiveExtraBodyView != game.hud.view.ExtraBodyViewType.None) {
                        if (worldPosition2 != null) {
                            // Don't allow player body to be placed on player body unless adding a power
                            if (input.BodyUnderPointer == null || !input.BodyUnderPointer.IsLaunched || (activeBodyPrefab != null && activeBodyPrefab.Type == SimpleBody.BodyType.Power)) {
                                // On success, the launch position is fixed here and isBodyPlaced
                                // switches the following frames into drag mode.
                                if (CanPlaceBody) {
                                    bc.LaunchPosition = (Vector3)worldPosition2;
                                    bc.InitiateBodyLaunch();
                                    isBodyPlaced = true;
                                }
                            }
                        }
                    }
                } else if (Input.GetMouseButton(0) && isBodyPlaced && worldPosition2 != null && CanPlaceBody) {
                    // Over a body, the velocity is computed for an orbit around it from the launch
                    // position. Otherwise it points opposite the drag like a slingshot; e.g. a
                    // drag of (2,0,0) with multiplier 3 and sensitivity 1 gives (-6,0,0).
                    Vector3 intendedBodyMovement = (Vector3)worldPosition2 - bc.LaunchPosition;
                    bc.CurrentPosition = (Vector3)worldPosition2;
                    if (input.BodyUnderPointer != null) {
                        bc.LaunchVelocity = input.CalculateOrbitVelocity(input.BodyUnderPointer, bc.LaunchPosition);
                    } else {
                        bc.LaunchVelocity = -intendedBodyMovement * input.LaunchSensitivityMultiplier * settings.Sensitivity;
                    }
                } else if (Input.GetMouseButtonUp(0) && isBodyPlaced && CanPlaceBody) {
                    bc.LaunchBody();
                    input.BodyUnderPointer = null;
                    isBodyPlaced = false;
                } else if (isBodyPlaced) {
                    // && binds tighter than ||, so the launch is cancelled either when nothing is
                    // selected and no extra view is open, or when the button is released where
                    // placement is not allowed.
                    if (bc.SelectedBody == null && bs.Game.HeadsUpDisplay.BodySelectionView.ActiveExtraBodyView == game.hud.view.ExtraBodyViewType.None || (!CanPlaceBody && Input.GetMouseButtonUp(0))) {
                        input.BodyUnderPointer = null;
                        isBodyPlaced = false;
                        bc.CancelBodyLaunch();
                    }
                }
            }

            // Process long and double tap detections
            if (tapCount == 1) {
                doubleTapTimeRemaining -= Time.unscaledDeltaTime;
            }
            if (tapCount >= 2 && doubleTapTimeRemaining > 0) {
                DoubleTap();
            } 

            // When the window runs out, the tap count is cleared so a later single tap starts a
            // fresh sequence.
            if (doubleTapTimeRemaining < 0) {
                ResetDoubleTap();
            }
        }

        /// <summary>
        /// Lets other code abort a placement in progress; it does nothing if no body is being
        /// placed.
        /// </summary>
        public void CancelAll() {
            Bootstrap bs = Bootstrap.GetInstance();
            BodyController bc = bs.Game.BodyController;
            InputController input = bs.Input;

            if (isBodyPlaced) {
                input.BodyUnderPointer = null;
                isBodyPlaced = false;
                bc.CancelBodyLaunch();
            }
        }

        private void ResetLongPress() {
            longPressTimeRemaining = 0;
            longPressActive = false;
        }

        private void ResetDoubleTap() {
            doubleTapTimeRemaining = 0;
            tapCount = 0;
        }

        /**
         * Long press logic
         */
        private void LongPress() {
            // Clearing both gestures first means one press cannot also produce a double tap;
            // BodyUnderPointer is read at call time.
            ResetLongPress();
            ResetDoubleTap();
            InputController input = Bootstrap.GetInstance().Input;
            input.OnLongPressBody(input.BodyUnderPointer.GameObject);
        }

        /**
         * Double tap logic
         * */
        private void DoubleTap() {
            // Clears both gestures so the pending long press cannot fire after the double tap,
            // then passes the GameObject of the body under the pointer.
            ResetLongPress();
            ResetDoubleTap();
            InputController input = Bootstrap.GetInstance().Input;
            input.OnDoubleClickBody(input.BodyUnderPointer.GameObject);
        }
    }
}
