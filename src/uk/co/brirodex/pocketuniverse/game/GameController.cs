/*
 * Central controller of the game scene. It holds the camera, physics, HUD, universe container and
 * live body list that other components reach through Bootstrap. LoadGame swaps in a model,
 * clearing any previous bodies, and moves the state machine to Play. Update calls CleanUniverse
 * every five seconds of unscaled time. CycleBodies steps the camera backwards through the body
 * list, skipping Power bodies. RecalculateTrailSize sets every trail width from the camera's zoom,
 * and two properties toggle the fallback light and observation mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud;
using uk.co.brirodex.pocketuniverse.statemachine;

namespace uk.co.brirodex.pocketuniverse.game {
    public class GameController : MonoBehaviour {

        // Game component refereces

        public CameraController CameraController;
        public Camera Camera;
        public Camera UICamera;
        public Canvas Canvas;

        public PhysicsController Physics;
        public Transform Universe;
        public Transform BodyPool;
        public List<SimpleBody> Bodies;
        public BodyController BodyController;

        public HeadsUpDisplayController HeadsUpDisplay;
        public ScreenshotController ScreenshotController;
        public GridRenderer Grid;
        public JournalController Journal;

        // Game state info

        private GameModel activeGameModel;
        /// <summary>
        /// Null until LoadGame runs; IsGameLoaded tests exactly that.
        /// </summary>
        public GameModel ActiveGameModel {
            get {
                return this.activeGameModel;
            }
        }

        public bool IsGameLoaded {
            get {
                return this.activeGameModel != null;
            }
        }

        // Object states

        private int lightCount = 0;
        public int LightCount {
            get {
                return lightCount;
            }
            set {
                this.lightCount = value;
                // The light is active only while the count is zero or below, so raising it from 0
                // to 1 hides the light and returning to 0 shows it. SetActive is called only when
                // the state would change.
                if (Light != null && Light.activeSelf != (lightCount <= 0)) {
                    Light.SetActive(lightCount <= 0);
                }
            }
        }

        public GameObject Light;
        private int cycleBodiesIndex = 0;

        private bool observationModeEnabled = false;
        public bool IsObservationModeEnabled {
            get { return observationModeEnabled; }
            set {
                // Any assignment, on or off, cancels a pending body launch. Path prediction is
                // switched off while observation mode is on.
                observationModeEnabled = value;
                this.HeadsUpDisplay.HeadsUpDisplayView.EnableObservationMode(observationModeEnabled);
                this.BodyController.CancelBodyLaunch();
                Physics.PathPredictor.enabled = !observationModeEnabled;
            }
        }

        public void LoadGame (GameModel model) {
            // Only an already loaded game has bodies to clear; the first load skips this.
            if (IsGameLoaded) {
                Bodies.Clear();
                Universe.DestroyAllChildren();
            }
            this.activeGameModel = model;
            // The model is stored before the transition, so the Play state can read it.
            Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.Play);
        }

        /// <summary>
        /// Bodies more than 20000 units from the camera are destroyed. Runs every 5 seconds and
        /// before cycling. The list is walked from the end, as a destruction removes its body.
        /// </summary>
        public void CleanUniverse () {
            for(int i = Bodies.Count - 1; i >= 0; i--) {
                SimpleBody b = Bodies[i];
                if((b.Position - this.Camera.transform.position).magnitude > 20000.0f) {
                    b.DestructionHandler.TriggerDestruction(null);
                }
            }
        }

        public void ClearUniverse () {
            // Unlike CleanUniverse, this destroys the objects directly without the destruction
            // handler, then resets the camera focus to the origin.
            foreach (SimpleBody b in Bodies) {
                Destroy(b.gameObject);
            }
            Bodies.Clear();
            Universe.DestroyAllChildren();
            CameraController.Focus = Vector3.zero;
        }

        public void ResetCycleBodies () {
            cycleBodiesIndex = 0;
        }

        public void CycleBodies () {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            List<SimpleBody> bodies = bootstrap.Game.Bodies;
            CameraController cameraController = bootstrap.Game.CameraController;

            // Cleaning first means the index chosen below refers to a body that survived the
            // clean.
            bootstrap.Game.CleanUniverse();

            if(bodies.Count <= 0) {
                return;
            }

            // Walks backwards from the current index with wraparound and takes the first body that
            // is not Power. With 4 bodies and index 0, i = 1 gives -1, which wraps to 3. If every
            // body is Power, prevIndex stays -1 and nothing changes.
            int prevIndex = -1;
            for(int i = 1; i <= Bodies.Count; i++) {
                int newIndex = cycleBodiesIndex - i;
                while(newIndex < 0) {
                    newIndex += Bodies.Count;
                }
                while(newIndex >= Bodies.Count) {
                    newIndex -= Bodies.Count;
                }
                if(Bodies[newIndex].Type != SimpleBody.BodyType.Power) {
                    prevIndex = newIndex;
                    break;
                }
            }

            if (prevIndex >= 0) {
                cycleBodiesIndex = prevIndex;

                SimpleBody cycledBody = bodies[cycleBodiesIndex];
                cameraController.FollowObject(cycledBody.gameObject);
                // The zoom radius is three times the body's x scale.
                cameraController.ZoomToRadius(cycledBody.transform.localScale.x * 3f);
                cameraController.TransformSmoothly();

                bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.gameObject.SetActive(true);
            }
        }

        public void ResetProgress () {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Achievements.Reset();
            bootstrap.Progress.Reset();
        }

        public void RecalculateTrailSize () {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            // The start width is 0.5% of the camera radius and the end width half that, so radius
            // 200 gives 1.0 and 0.5.
            float baseLineWidth = CameraController.Radius * 0.005f;
            float endLineWidth = baseLineWidth * 0.5f;

            float distanceFactor = 0;

            if (CameraController.FollowedObject == null) {
                distanceFactor = Mathf.Clamp01((50.0f + CameraController.Radius) / 100.0f);
            } else {
                distanceFactor = Mathf.Clamp01((CameraController.Radius - CameraController.FollowedObject.transform.localScale.x * 4.0f) / (CameraController.FollowedObject.transform.localScale.x * 5.0f));
            }

            distanceFactor *= 0.5f;

            if (bootstrap != null) {
                foreach (SimpleBody b in bootstrap.Game.Bodies) {
                    if (b == null) {
                        continue;
                    }
                    // Only the first TrailRenderer under each body is sized. Null entries and
                    // bodies without a trail are skipped.
                    TrailRenderer r = b.GetComponentInChildren<TrailRenderer>();
                    if (r != null) {
                        r.startWidth = baseLineWidth;
                        r.endWidth = endLineWidth;
                    }
                }
            }
        }

        float timeSinceClean = 0.0f;

        void Update () {
            // Unscaled time keeps the five-second cleanup running while the time scale is zero.
            timeSinceClean += Time.unscaledDeltaTime;
            if (timeSinceClean > 5.0f) {
                CleanUniverse();
                timeSinceClean = 0.0f;
            }
        }
    }
}
