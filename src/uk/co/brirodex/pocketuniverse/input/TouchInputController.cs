/*
 * Turns touch input into the same actions as mouse input. One finger places, aims and launches a
 * body, or long-presses or double-taps a body; two or more fingers move the camera. Update chooses
 * the single- or multi-finger path by touch count, then applies shared cancellation, restores
 * camera velocity, stores the touches for the next frame and advances the double-tap timer. The
 * fields carry gesture state across frames. placeBodyTimer imposes a 0.1-second delay after a tap,
 * launch, cancel or multi-finger gesture before a new placement can start, and the single-finger
 * path is skipped in observation mode.
 */
using System.Collections.Generic;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.settings;
using UnityEngine;
using UnityEngine.EventSystems;

namespace uk.co.brirodex.pocketuniverse.input {
    /**
     * Implements the handling of touch device input
     */
    public class TouchInputController : MonoBehaviour {
        /// <summary>
        /// Touches saved at the end of the previous Update and used as previous positions for
        /// two-finger gestures; replaced every frame, whatever the finger count.
        /// </summary>
        private Touch[] previousTouches;
        private bool isBodyPlaced;
        private float longPressTimeRemaining;
        private float doubleTapTimeRemaining;
        private bool longPressActive;
        private int tapCount;
        /// <summary>
        /// Seconds left before placement is allowed; it only counts down while exactly one finger
        /// is down and observation mode is off.
        /// </summary>
        private float placeBodyTimer;

        /**
         * Check if body placement is possible (not over a UI element, etc...)
         */
        private bool CanPlaceBody {
            get {
                bool overUI = false;
                // Each touch position is raycast against the EventSystem; any hit means a finger
                // is over UI, which blocks placement just as IsPointerOverGameObject does.
                for (int i = 0; i < Input.touchCount; i++) {
                    PointerEventData pointer = new PointerEventData(EventSystem.current);
                    pointer.position = Input.touches[i].position;

                    List<RaycastResult> ray = new List<RaycastResult>();
                    EventSystem.current.RaycastAll(pointer, ray);

                    if (ray.Count > 0) {
                        overUI = true;
                        break;
                    }
                }

                return Bootstrap.GetInstance().Input.CanPlaceBody && !(overUI || EventSystem.current.IsPointerOverGameObject());
            }
        }

        private void Awake() {
            // Starting with the 0.1-second delay means a touch in the first frames cannot place a
            // body at once.
            ResetPlaceBodyTimer();
        }

        /**
         * Called every frame to process any input
         */
        private void Update() {
            Bootstrap bs = Bootstrap.GetInstance();
            CameraController cc = bs.Game.CameraController;
            BodyController bc = bs.Game.BodyController;
            InputController input = bs.Input;
            SettingsController settings = bs.Settings;

            // Single finger mode for body placement
            if (Input.touchCount == 1) {
                Touch touch = Input.touches[0];

                if (!bs.Game.IsObservationModeEnabled) {
                    // At 60 frames per second the 0.1-second delay lasts about six frames.
                    placeBodyTimer -= Time.unscaledDeltaTime;

                    // Handle body touching
                    Vector3? worldPosition = input.ScreenToWorldPosition(touch.position);
                    SimpleBodyPrefab activeBodyPrefab = bs.Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.BodyPrefab;
                    // Tap detection runs only when no placement is in progress and a body is under
                    // the finger.
                    if (!isBodyPlaced && input.BodyUnderPointer != null) {
                        // Start long and double tap detections
                        if (touch.phase == TouchPhase.Began) {
                            longPressTimeRemaining = 1f;
                            doubleTapTimeRemaining = 0.5f;
                            longPressActive = true;
                        }
                        else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
                            if (longPressActive) {
                                longPressTimeRemaining -= Time.unscaledDeltaTime;
                                if (longPressTimeRemaining < 0) {
                                    LongPress();
                                }
                            }
                        }
                        else if (touch.phase == TouchPhase.Ended) {
                            tapCount++;
                            if (longPressActive) {
                                ResetLongPress();
                            }

                            // A tap on a body also delays placement, so the tap does not
                            // immediately start a launch.
                            ResetPlaceBodyTimer();
                        }
                        else if (touch.phase == TouchPhase.Canceled) {
                            // A cancelled touch clears both gestures, so no long press or double
                            // tap can come from it.
                            ResetLongPress();
                            ResetDoubleTap();
                            ResetPlaceBodyTimer();
                        }
                    }

                    // Handle body placement
                    if (isBodyPlaced || input.BodyUnderPointer == null || (activeBodyPrefab != null && activeBodyPrefab.Type == SimpleBody.BodyType.Power)) {
                        // A body placed during this frame is not dragged until the next frame
                        bool wasBodyPlaced = isBodyPlaced;

                        // Handle touch button press
                        if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
                            // Placement can start in any active phase, not only Began, so a finger
                            // held until the delay expires or until it leaves UI can still begin a
                            // launch.
                            if (!isBodyPlaced) {
                                // Only allow body launch in specific cases
                                if ((activeBodyPrefab != null && activeBodyPrefab.Type == SimpleBody.BodyType.Power) || bs.Game.BodyController.SelectedBody != null || bs.Game.HeadsUpDisplay.BodySelectionView.ActiveExtraBodyView != game.hud.view.ExtraBodyViewType.None) {
                                    if (worldPosition != null) {
                                        // Don't allow player body to be placed on player body
                                        if (input.BodyUnderPointer == null || !input.BodyUnderPointer.IsLaunched) {
                                            // Unlike the mouse path, a launched body under the
                                            // finger blocks placement even when a Power is active.
                                            if (CanPlaceBody && placeBodyTimer <= 0) {
                                                bc.LaunchPosition = (Vector3) worldPosition;
                                                bc.InitiateBodyLaunch();
                                                isBodyPlaced = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
                            // wasBodyPlaced holds the state from before this frame, so the frame
                            // that placed the body does not also drag it.
                            if (wasBodyPlaced && worldPosition != null && CanPlaceBody) {
                                Vector3 intendedBodyMovement = (Vector3) worldPosition - bc.LaunchPosition;
                                bc.CurrentPosition = (Vector3) worldPosition;
                                if (input.BodyUnderPointer != null) {
                                    bc.LaunchVelocity = input.CalculateOrbitVelocity(input.BodyUnderPointer, bc.LaunchPosition);
                                } else {
                                    // Slingshot aim: a drag of (1,0,-1) with multiplier 2 and
                                    // sensitivity 1 gives a velocity of (-2,0,2).
                                    bc.LaunchVelocity = -intendedBodyMovement * input.LaunchSensitivityMultiplier * settings.Sensitivity;
                                }
                            }
                        }

                        // Handle touch release
                        if (touch.phase == TouchPhase.Ended && isBodyPlaced && CanPlaceBody) {
                            // The delay reset after a launch stops the same continuing touch from
                            // placing a new body at once.
                            bc.LaunchBody();
                            input.BodyUnderPointer = null;
                            isBodyPlaced = false;

                            // Prevent instant body re-addition
                            ResetPlaceBodyTimer();
                        } else if (isBodyPlaced) {
                            // A cancelled touch, or a release over UI, abandons the launch instead
                            // of firing it.
                            if (touch.phase == TouchPhase.Canceled || ((!CanPlaceBody && touch.phase == TouchPhase.Ended))) {
                                input.BodyUnderPointer = null;
                                isBodyPlaced = false;
                                bc.CancelBodyLaunch();

                                // Prevent instant body re-addition
                                ResetPlaceBodyTimer();
                            }
                        }
                    }
                }
            } else if (Input.touchCount >= 2) {
                // Resetting the delay here means lifting back to one finger cannot place a body
                // immediately.
                ResetPlaceBodyTimer();
                Vector2 touch0Direction;
                Vector2 touch1Direction;

                Vector2 touch0DeltaPosition = Input.touches[0].deltaPosition;
                // Unit direction of each finger's movement this frame; a finger that did not move
                // gives a zero vector.
                touch0Direction = touch0DeltaPosition.normalized;

                Vector2 touch1DeltaPosition = Input.touches[1].deltaPosition;
                touch1Direction = touch1DeltaPosition.normalized;

                Vector2 touch0Pos = Input.touches[0].position;
                Vector2 touch1Pos = Input.touches[1].position;
                // The previous position defaults to position minus deltaPosition and is replaced
                // by the stored touches when at least two were saved.
                Vector2 touch0PosPrev = Input.touches[0].position - Input.touches[0].deltaPosition;
                Vector2 touch1PosPrev = Input.touches[1].position - Input.touches[1].deltaPosition;

                if (previousTouches != null && previousTouches.Length > 1) {
                    touch0PosPrev = previousTouches[0].position;
                    touch1PosPrev = previousTouches[1].position;
                }

                // Calculate mid-point of both touches
                Vector2 midPointPrev = (touch0PosPrev + touch1PosPrev) * 0.5f;
                Vector2 midPointCurr = (touch0Pos + touch1Pos) * 0.5f;

                // Check how many fingers are down and the current camera mode
                // 2 fingers => movement plus scaling (but only if not in rotation mode)
                if (Bootstrap.GetInstance().Input.CameraMoveMode == CameraMovementMode.Pan) {
                    // Dot above 0.2 means the fingers move the same way, which pans; below -0.2
                    // means opposite ways, which pinches. Values in between, such as one finger
                    // held still (dot 0), do nothing.
                    float dirDot = Vector3.Dot(touch0Direction, touch1Direction);

                    // Check direction vector dot product to determine which input to activate
                    Vector3? midPointCurrWorld = input.ScreenToWorldPosition(midPointCurr);
                    if (dirDot > 0.2f) {
                        // Handle camera panning
                        Vector3? midPointPrevWorld = input.ScreenToWorldPosition(midPointPrev);
                        if (midPointPrevWorld != null && midPointCurrWorld != null) {
                            // Previous minus current midpoint in world space; if either projection
                            // is null, the pan is skipped.
                            Vector3 worldPositionDelta = (Vector3) midPointPrevWorld - (Vector3) midPointCurrWorld;

                            cc.Pan(worldPositionDelta);

                        }
                    } else if (dirDot < -0.2f) {
                        // Handle scaling
                        float touch0DistanceDelta;

                        // Change in finger spacing in pixels drives the zoom; e.g. spreading 100
                        // px with density 1, sensitivity 1 and radius 50 gives 100 × 0.0005 × 50 =
                        // 2.5.
                        touch0DistanceDelta = (touch0Pos - touch1Pos).magnitude - (touch0PosPrev - touch1PosPrev).magnitude;
                        float scale = touch0DistanceDelta * LorriRioUtils.ScreenDensityMultiplier() * 0.0005f * settings.Sensitivity;
                        cc.Zoom(scale * cc.Radius);
                    }
                } else {
                    // In rotate mode the midpoint's movement orbits the camera, scaled by density
                    // × 0.05, with horizontal doubled; e.g. 10 px right with density 1 and
                    // sensitivity 1 gives a second angle of 1.0.
                    Vector2 screenPositionDelta = midPointCurr - midPointPrev;
                    Vector2 scaledDelta = screenPositionDelta * LorriRioUtils.ScreenDensityMultiplier() * 0.05f;
                    cc.OrbitRotateDegrees(-scaledDelta.y * settings.Sensitivity, 2.0f * scaledDelta.x * settings.Sensitivity);

                    // Handle scaling
                    float touch0DistanceDelta;

                    // In rotate mode pinch zoom always applies together with the rotation, using
                    // the same formula as pan mode.
                    touch0DistanceDelta = (touch0Pos - touch1Pos).magnitude - (touch0PosPrev - touch1PosPrev).magnitude;
                    float scale = touch0DistanceDelta * LorriRioUtils.ScreenDensityMultiplier() *0.0005f * cc.Radius * settings.Sensitivity;
                    cc.Zoom(scale);
                }

                // Camera velocity stays off while two or more fingers are down; it is turned back
                // on below once fewer than two remain.
                Bootstrap.GetInstance().Game.CameraController.VelocityActive = false;
            }

            // Check if any touches are indicators to cancel all inputs
            if (Input.touchCount > 1 || (!CanPlaceBody && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)) {
                if (isBodyPlaced) {
                    input.BodyUnderPointer = null;
                    isBodyPlaced = false;
                    bc.CancelBodyLaunch();
                    ResetPlaceBodyTimer();
                }
            }

            // Re-enable velocity control
            if (Input.touchCount < 2) {
                Bootstrap.GetInstance().Game.CameraController.VelocityActive = true;
            }

            // Save last touch input state
            previousTouches = Input.touches;

            // Process long and double tap detections
            if (tapCount == 1) {
                doubleTapTimeRemaining -= Time.unscaledDeltaTime;
            }
            if (tapCount >= 2 && doubleTapTimeRemaining > 0) {
                DoubleTap();
            } 

            if (doubleTapTimeRemaining < 0) {
                ResetDoubleTap();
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
            // Clearing both gestures first means one touch cannot also produce a double tap;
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
            // Clears both gestures so the pending long press cannot fire after the double tap.
            ResetLongPress();
            ResetDoubleTap();
            InputController input = Bootstrap.GetInstance().Input;
            input.OnDoubleClickBody(input.BodyUnderPointer.GameObject);
        }

        /**
         * Reset the timer for body placement
         */
        public void ResetPlaceBodyTimer() {
            // Public so other code can also delay the next placement by 0.1 seconds.
            placeBodyTimer = 0.1f;
        }
    }
}
