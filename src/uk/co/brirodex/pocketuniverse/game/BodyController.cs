/*
 * Runs the drag-to-launch flow that places new bodies in the universe. InitiateBodyLaunch moves
 * SelectedBody out of the selection UI into the universe and pauses physics. While the user aims,
 * the LaunchPosition and LaunchVelocity setters keep the predicted path up to date. The flow then
 * ends in one of two ways: LaunchBody commits the body and loads the next preview from the
 * prefab's pool, or CancelBodyLaunch puts the body back. SelectedBody, bodySelectTransform and
 * isLaunchingBody carry state between these calls, so InitiateBodyLaunch must come first. When the
 * configured prefab is a Power, the body handling is skipped and each step is passed to the
 * PowerPrefab's OnPowerStart, OnPowerUpdate or OnPowerEnd.
 */
namespace uk.co.brirodex.pocketuniverse.game {

    using System.Collections.Generic;

    using bodies;

    using hud.view;

    using pocketuniverse.resources.prefabs.bodies;

    using UnityEngine;

    public class BodyController : MonoBehaviour {
        #region Public Fields

        public GameObject GhostBody;

        public SimpleBody EditingBody = null;

        #endregion

        #region Private Fields


        /// <summary>
        /// Backing value for LaunchVelocity. It can hold the followed body's velocity added in the
        /// setter, and it is zeroed when a launch is committed or cancelled.
        /// </summary>
        private Vector3 launchVelocity;

        /// <summary>
        /// Backing value for LaunchPosition. InitiateBodyLaunch places the previewed body here, and
        /// LaunchBody commits it as the body's Position.
        /// </summary>
        private Vector3 launchPosition;

        /// <summary>
        /// Passed only to the power prefab callbacks OnPowerUpdate and OnPowerEnd, never to body
        /// code in this class.
        /// </summary>
        private Vector3 currentPosition;

        //what parent to re-attatch the object to after the launch ends
        private Transform bodySelectTransform;

        /// <summary>
        /// Set to true at the end of InitiateBodyLaunch and cleared by LaunchBody or
        /// CancelBodyLaunch. It stays false when observation mode makes InitiateBodyLaunch return
        /// early, so a later cancel does nothing.
        /// </summary>
        private bool isLaunchingBody;
        #endregion

        #region Accessible Instance Properties

        /// <summary>
        /// The body being aimed and launched. For ordinary prefabs it is the pool's current
        /// preview, and InitiateBodyLaunch replaces it when an extra body view is active.
        /// </summary>
        public SimpleBody SelectedBody { get; set; }

        /// <summary>
        /// For power prefabs the setter stores the value and forwards CurrentPosition to
        /// OnPowerUpdate without drawing a path. For other prefabs it adds the velocity of the body
        /// the camera follows, so the launch is relative to that moving frame. For example, a value
        /// of (1,0,0) while following a body moving at (0,0,2) stores (1,0,2).
        /// </summary>
        public Vector3 LaunchVelocity {
            get {
                return this.launchVelocity;
            }

            set {
                this.launchVelocity = value;

                SimpleBodyPrefab bodyPrefab = Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.BodyPrefab;

                if (bodyPrefab != null && bodyPrefab.Type == SimpleBody.BodyType.Power) {
                    ((PowerPrefab) bodyPrefab).OnPowerUpdate(this.CurrentPosition);
                }
                else {
                    SimpleBody followedBody = null;

                    if (Bootstrap.GetInstance().Game.CameraController.FollowedObject != null) {
                        followedBody = Bootstrap.GetInstance().Game.CameraController.FollowedObject.GetComponent<SimpleBody>();
                    }

                    if (followedBody != null) {
                        this.launchVelocity += followedBody.Velocity;
                    }

                    // In these cases the followed-frame velocity is discarded and the raw value is
                    // kept. Because of this, assigning Vector3.zero during a reset stores exactly
                    // zero and hides the path.
                    if (value == Vector3.zero || this.SelectedBody == null || this.SelectedBody.IsPositionLocked) {
                        this.launchVelocity = value;

                        this.RemovePredictedPath();
                    }
                    else {
                        // The path is drawn from the stored, frame-adjusted launchVelocity rather
                        // than from value.
                        this.ShowPredictedPath();
                    }
                }
            }
        }

        /// <summary>
        /// Power prefabs only store the value here. For other prefabs the setter redraws or hides
        /// the path using the velocity already stored, so the order in which position and velocity
        /// are assigned matters.
        /// </summary>
        public Vector3 LaunchPosition {
            get {
                return this.launchPosition;
            }
            set {
                this.launchPosition = value;

                SimpleBodyPrefab bodyPrefab = Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.BodyPrefab;

                if (bodyPrefab == null || bodyPrefab.Type != SimpleBody.BodyType.Power) {
                    if (this.launchVelocity == Vector3.zero || this.SelectedBody == null || this.SelectedBody.IsPositionLocked) {
                        this.RemovePredictedPath();
                    }
                    else {
                        this.ShowPredictedPath();
                    }

                    // Only a body already launched is moved directly, by setting both its
                    // simulated Position and its transform. An unlaunched preview was placed by
                    // InitiateBodyLaunch.
                    if (this.SelectedBody != null && this.SelectedBody.IsLaunched) {
                        this.SelectedBody.Position = this.launchPosition;

                        this.SelectedBody.transform.position = this.launchPosition;
                    }
                }
            }
        }

        public Vector3 CurrentPosition {
            get {
                return this.currentPosition;
            }

            set {
                this.currentPosition = value;
            }
        }

        #endregion

        #region Accessible Instance Methods

        /// <summary>
        /// Simulates the user picking the index-th entry of the selection scroller and pressing the
        /// config view's select button. The index must be a valid child of the scroller's content.
        /// </summary>
        public void Initialize (int index) {
            var hud = Bootstrap.GetInstance().Game.HeadsUpDisplay;

            hud.BodySelectionView.OnSelectedObjectChanged(hud.BodySelectionView.BodySelectionScroller.ScrollRect.content.GetChild(index).gameObject);

            hud.BodySelectionView.BodyConfigView.OnSelectedButtonPress();
        }

        public void InitiateBodyLaunch () {
            GameController gameController = Bootstrap.GetInstance().Game;

            var bodySelectView = gameController.HeadsUpDisplay.BodySelectionView;

            // Returns before isLaunchingBody is set, so no launch state is started in observation
            // mode.
            if (gameController.IsObservationModeEnabled) {
                return;
            }

            SimpleBodyPrefab bodyPrefab = bodySelectView.BodyConfigView.BodyPrefab;

            if (bodyPrefab != null && bodyPrefab.Type == SimpleBody.BodyType.Power) {
                PowerPrefab powerPrefab = (PowerPrefab) bodySelectView.BodyConfigView.BodyPrefab;

                powerPrefab.OnPowerStart(this.LaunchPosition);
            }
            else {
                // Extra body views supply their own next body with zero velocity. Otherwise
                // SelectedBody must already be set before this call.
                if (bodySelectView.ActiveExtraBodyView == ExtraBodyViewType.OurSolarSystem) {
                    this.SelectedBody = gameController.HeadsUpDisplay.BodySelectionView.ExtraBodiesView.NextBody();
                    this.SelectedBody.Velocity = Vector3.zero;
                }

                if (bodySelectView.ActiveExtraBodyView == ExtraBodyViewType.Christmas) {
                    this.SelectedBody = gameController.HeadsUpDisplay.BodySelectionView.ExtraSpecialBodiesView.NextBody();
                    this.SelectedBody.Velocity = Vector3.zero;
                }

                this.SelectedBody.Position = this.LaunchPosition;
                this.SelectedBody.transform.position = this.LaunchPosition;
                // The collider stays off while aiming, and LaunchBody turns it back on.
                this.SelectedBody.GetComponent<SphereCollider>().enabled = false;

                // The original parent is saved so CancelBodyLaunch can return the body to its
                // selection slot. Reparenting with true keeps the body's world position.
                this.bodySelectTransform = this.SelectedBody.GameObject.transform.parent;
                this.SelectedBody.GameObject.transform.SetParent(gameController.Universe.transform, true);
                this.SelectedBody.AppearanceController.CalculateSize();
                // The layer moves to Default. CancelBodyLaunch sets it back to Body Selection, and
                // the billboards below are pointed at the game camera.
                this.SelectedBody.GameObject.SetLayerRecursively("Default");
                Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodyRecycleArea.SetActive(true);

                List<CameraFacingBillboard> comps = this.SelectedBody.gameObject.GetComponentsInAllChildren<CameraFacingBillboard>();

                foreach (CameraFacingBillboard comp in comps) {
                    comp.CameraToFace = gameController.Camera;
                }

                // Physics stays paused while aiming. Both LaunchBody and CancelBodyLaunch call
                // ResumeSavedTimeSpeed.
                gameController.Physics.SetTimePaused();
            }

            this.isLaunchingBody = true;
        }

        /// <summary>
        /// Undoes InitiateBodyLaunch. It does nothing unless a launch is in progress.
        /// </summary>
        public void CancelBodyLaunch () {

            if (!isLaunchingBody) {
                return;
            }

            GameController gameController = Bootstrap.GetInstance().Game;

            var bodySelectView = gameController.HeadsUpDisplay.BodySelectionView;

            SimpleBodyPrefab bodyPrefab = bodySelectView.BodyConfigView.BodyPrefab;


            //zero out the velocity vector as an ending parameter
            this.LaunchPosition = this.LaunchVelocity = Vector3.zero;

            if (bodyPrefab != null && bodyPrefab.Type == SimpleBody.BodyType.Power) {
                PowerPrefab powerPrefab = (PowerPrefab) bodySelectView.BodyConfigView.BodyPrefab;

                powerPrefab.OnPowerEnd(this.CurrentPosition);
            }
            else {
                // With a prefab, the previewed body goes back under its saved parent with its
                // local scale and position reset and its billboards facing the selection camera.
                // Without a prefab, the body is destroyed instead.
                if (bodyPrefab != null) {
                    this.SelectedBody.GameObject.SetLayerRecursively("Body Selection");
                    this.SelectedBody.GameObject.transform.SetParent(this.bodySelectTransform, false);
                    this.SelectedBody.GameObject.transform.localScale = Vector3.one;
                    this.SelectedBody.GameObject.transform.localPosition = Vector3.zero;
                    this.SelectedBody.IsLaunched = false;

                    List<CameraFacingBillboard> comps = this.SelectedBody.gameObject.GetComponentsInAllChildren<CameraFacingBillboard>();

                    foreach (CameraFacingBillboard comp in comps) {
                        comp.CameraToFace = Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.CameraManager.Cameras[0];
                    }
                }
                else {
                    Destroy(this.SelectedBody.GameObject);
                }

                Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodyRecycleArea.SetActive(false);

                gameController.Physics.ResumeSavedTimeSpeed();
            }

            this.isLaunchingBody = false;
        }

        /// <summary>
        /// Commits the aimed body, or ends a power. For ordinary prefabs it then loads the next
        /// preview from the pool and resets all launch state.
        /// </summary>
        public void LaunchBody () {

            SimpleBodyPrefab bodyPrefab = Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.BodyConfigView.BodyPrefab;

            // The velocity and position are copied onto SelectedBody before the observation-mode
            // check, so SelectedBody must be non-null for any launch that is not a power.
            if (bodyPrefab == null || bodyPrefab.Type != SimpleBody.BodyType.Power) {
                this.SelectedBody.Velocity = this.LaunchVelocity;
                this.SelectedBody.Position = this.LaunchPosition;
            }

            GameController gameController = Bootstrap.GetInstance().Game;

            var bodySelectView = gameController.HeadsUpDisplay.BodySelectionView;

            if (gameController.IsObservationModeEnabled) {
                return;
            }

            if (bodyPrefab != null && bodyPrefab.Type == SimpleBody.BodyType.Power) {
                PowerPrefab powerPrefab = (PowerPrefab) bodySelectView.BodyConfigView.BodyPrefab;
                powerPrefab.OnPowerEnd(this.CurrentPosition);
                this.isLaunchingBody = false;
            }
            else {
                bodyPrefab = bodySelectView.BodyConfigView.BodyPrefab;

                if (bodyPrefab != null) {
                    // Pop removes the previewed body from the pool, and the next preview is read
                    // below with Peek. Clone then copies the launched body's settings onto the
                    // bodies left in the pool, so the user's choices carry over.
                    this.SelectedBody = bodyPrefab.Pool.Pop();
                    this.SelectedBody.Clone(bodyPrefab.Pool.Elements);
                }

                this.SelectedBody.GameObject.transform.SetParent(gameController.Universe.transform, false);

                // Turns the collider back on after InitiateBodyLaunch disabled it during aiming.
                this.SelectedBody.GetComponent<Collider>().enabled = true;
                gameController.Bodies.Add(this.SelectedBody);

                // The game's light count grows by the number of lights found on the body,
                // including lights on its children.
                Light[] lights = this.SelectedBody.GetComponentsInChildren<Light>();

                if (lights != null) {
                    Bootstrap.GetInstance().Game.LightCount += lights.Length;
                }

                // Each body type does its own launch work here; for example, a StarBody spawns its
                // orbiting planets.
                this.SelectedBody.OnLaunch();

                List<CameraFacingBillboard> comps = this.SelectedBody.gameObject.GetComponentsInAllChildren<CameraFacingBillboard>();

                foreach (CameraFacingBillboard comp in comps) {
                    comp.CameraToFace = Bootstrap.GetInstance().Game.Camera;
                }

                // The camera zooms out when twice the body's x scale is larger than the camera
                // radius. For example, a scale of 10 with a radius of 15 gives 20 > 15, so the
                // camera zooms to a radius of 30.
                if (this.SelectedBody.transform.localScale.x * 2 > gameController.CameraController.Radius) {
                    gameController.CameraController.ZoomToRadius(this.SelectedBody.transform.localScale.x * 3);
                    gameController.CameraController.TransformSmoothly();
                }

                if (bodyPrefab != null) {
                    // The next pool body becomes the preview and the config view shows its
                    // properties.
                    this.SelectedBody = bodyPrefab.Pool.Peek();
                    bodySelectView.BodyConfigView.UpdateShownProperties(bodySelectView.BodyConfigView.BodyPrefab);

                    // When the prefab has no RenderedObject, the pool body itself is shown in the
                    // prefab's camera-space slot. It is placed at the slot's origin on the slot's
                    // layer, and its billboards face the selection camera.
                    if (bodyPrefab.RenderedObject == null) {
                        GameObject container = bodyPrefab.Pool.Peek().GameObject;
                        container.transform.SetParent(bodyPrefab.CameraSpaceTransform, false);
                        container.transform.localPosition = Vector3.zero;
                        container.SetLayerRecursively(bodyPrefab.CameraSpaceTransform.gameObject.layer);

                        comps = this.SelectedBody.gameObject.GetComponentsInAllChildren<CameraFacingBillboard>();

                        foreach (CameraFacingBillboard comp in comps) {
                            comp.CameraToFace = gameController.HeadsUpDisplay.BodySelectionView.CameraManager.Cameras[0];
                        }
                    }
                }
                else {
                    // With no prefab there is no follow-up body, so the next launch has to supply
                    // one.
                    this.SelectedBody = null;
                }

                // Clears aim state as CancelBodyLaunch does, hides the recycle area, resets the
                // game's body cycling and resumes time.
                this.LaunchPosition = this.LaunchVelocity = Vector3.zero;
                gameController.HeadsUpDisplay.HeadsUpDisplayView.BodyRecycleArea.SetActive(false);
                gameController.ResetCycleBodies();
                isLaunchingBody = false;
                
                
                gameController.Physics.ResumeSavedTimeSpeed();
            }
        }

        /// <summary>
        /// Predicts a path from the selected body's mass, the launch position and velocity, and a
        /// radius of half its x scale. SelectedBody must be non-null, which the setters check
        /// before calling this.
        /// </summary>
        public void ShowPredictedPath () {
            var pathPredictor = Bootstrap.GetInstance().Game.Physics.PathPredictor;

            pathPredictor.PredictPath(this.SelectedBody.Mass, this.LaunchPosition, this.LaunchVelocity, this.SelectedBody.GameObject.transform.localScale.x / 2);
        }

        public void RemovePredictedPath () {
            var pathPredictor = Bootstrap.GetInstance().Game.Physics.PathPredictor;

            pathPredictor.RemovePath();
        }

        #endregion

    }

}
