/*
 * Runs move mode for the body being edited, using a position handle on the body and a velocity
 * handle at the arrow tip. Init snapshots the editing body's position and velocity for Reset.
 * Handle drags call UpdatePosition or UpdateVelocity, which write the body and refresh the arrow,
 * collider sizes and predicted path. VelocityScaleFactor links the two: the handle sits Velocity /
 * 0.1 beyond the body's surface, and a drag reads that distance back times 0.1. Locked bodies get
 * no arrow, path or velocity change.
 */
using UnityEngine;
using Vectrosity;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.physics;
using uk.co.brirodex.pocketuniverse.game.hud.view;

namespace uk.co.brirodex.pocketuniverse.game.hud {
    public class MoveModeController : MonoBehaviour {
        public SimpleBody Body { get; set; }
        // The speed factor to translate from blob displacement to velocity
        public const float VelocityScaleFactor = 0.1f;
        public BodyMovementHandler MoveButton;
        public BodyVelocityHandler VelocityButton;
        private Vector3 originalBodyPosition;
        private Vector3 originalVelocity;
        private VectorLine arrow;

        public void Init () {
            this.Body = Bootstrap.GetInstance().Game.BodyController.EditingBody;

            this.originalVelocity = Body.Velocity;
            this.originalBodyPosition = Body.transform.position;
            // The move handle starts centred on the body.
            MoveButton.transform.position = this.Body.transform.position;

            // A handle hidden by RemoveVelocity in an earlier edit shows again.
            this.VelocityButton.gameObject.SetActive(true);
            this.InitVelocityButton();

            if (!Body.IsPositionLocked) {
                this.PredictPath();
            }
        }

        public void InitVelocityButton () {
            // Move VelocityButton to body and make the end of the arrow follow the velocity direction*SCALE_FACTOR
            VelocityButton.transform.position = this.Body.transform.position  + Body.Velocity.normalized * Body.transform.localScale.x * 0.5f + Body.Velocity / VelocityScaleFactor;
            this.DrawVelocityArrow();

            // The give-velocity button shows only for a stationary, unlocked body.
            Bootstrap.GetInstance().Game.HeadsUpDisplay.MoveModeView.GiveVelocityButton.gameObject.SetActive(this.Body.Velocity == Vector3.zero && !Body.IsPositionLocked);
        }

        public void Hide () {
            VectorLine.Destroy(ref this.arrow);
        }

        /// <summary>
        /// A locked body does not move, so it shows no path.
        /// </summary>
        public void PredictPath () {
            if (Body.IsPositionLocked) {
                return;
            }
            PathPredictor pathPredictor = Bootstrap.GetInstance().Game.Physics.PathPredictor;
            // Half the x scale is passed as the body's radius.
            pathPredictor.PredictPath(Body.Mass, Body.Position, Body.Velocity, Body.gameObject.transform.localScale.x * 0.5f);
        }

        public void UpdatePosition (Vector3 position) {
            Body.Position = position;
            // Both the body's Position and its transform are set, so both agree.
            Body.transform.position = position;
            this.InitVelocityButton();
            this.PredictPath();
        }

        public void UpdateVelocity (Vector3 position) {
            // Update velocity of blob if not fixed
            if (!Body.IsPositionLocked) {
                SphereCollider moveCollider = MoveButton.GetComponent<SphereCollider>();
                // A point inside the move handle's sphere zeroes the velocity. Otherwise the
                // velocity handle's current position is used, not the argument.
                Vector3 positionDifference = moveCollider.transform.position + moveCollider.center - position;
                if (positionDifference.magnitude < moveCollider.radius) {
                    Body.Velocity = Vector3.zero;
                }else{
                    Vector3 diff = VelocityButton.transform.position - MoveButton.transform.position;
                    // Subtracts the body's surface along the arrow, the inverse of
                    // InitVelocityButton. With handles 11 apart and scale 2, diff is 10 and
                    // velocity is 1.
                    diff = VelocityButton.transform.position - (MoveButton.transform.position + diff.normalized * Body.transform.localScale.x * 0.5f);
                    Body.Velocity = diff * VelocityScaleFactor;
                }
                this.PredictPath();
            }
        }

        public void DrawVelocityArrow () {
            if (Body.IsPositionLocked) {
                return;
            }
            if (this.arrow != null) {
                // The old line is destroyed first, so only one arrow exists at a time.
                VectorLine.Destroy(ref this.arrow);
            }
            VectorLine.SetCamera3D(Bootstrap.GetInstance().Game.Camera);
            this.arrow = VectorLine.SetLine3D(Color.white, new Vector3[] { Body.Position, VelocityButton.transform.position });
            this.arrow.lineWidth = 30f;
            this.arrow.endCap = "Arrow";
            this.arrow.material = Bootstrap.GetInstance().Resources.Materials.VelocityLine;

            MeshRenderer renderer = arrow.rectTransform.GetComponent<MeshRenderer>();
            renderer.receiveShadows = false;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.gameObject.layer = LayerMask.NameToLayer("Vectrosity");

            this.arrow.Draw3D();
            // Collider sizes are refreshed after each redraw.
            CalculateColiderSize();
        }

        public void CalculateColiderSize () {
            CameraController cc = Bootstrap.GetInstance().Game.CameraController;

            SphereCollider velocityCollider = VelocityButton.GetComponent<SphereCollider>();
            SphereCollider moveCollider = MoveButton.GetComponent<SphereCollider>();

            // The radius follows zoom, so a camera radius of 100 gives 10. It never drops below
            // the body's radius: scale 30 gives 15, raised to 15.75. The move collider is 75% of
            // that.
            float radius = VelocityScaleFactor * cc.Radius;
            if (radius < Body.transform.localScale.x/2.0f) {
                radius = Body.transform.localScale.x/2.0f * 1.05f;
            }
            moveCollider.radius = radius * 0.75f;
            velocityCollider.radius = radius;
        }

        public void RemoveVelocity () {
            Body.Velocity = Vector3.zero;
            // Hiding the handle also stops Update from predicting paths, and the current path is
            // removed below.
            this.VelocityButton.gameObject.SetActive(false);

            // Show option to give velocity again

            if (!Body.IsPositionLocked) {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.MoveModeView.GiveVelocityButton.gameObject.SetActive(true);
            }

            if (arrow != null) {
                arrow.rectTransform.gameObject.SetActive(false);
            }

            PathPredictor pathPredictor = Bootstrap.GetInstance().Game.Physics.PathPredictor;
            pathPredictor.RemovePath();
        }

        public void GiveDefaultVelocity () {
            // The default velocity points along +x at a quarter of the x scale. Scale 2 gives
            // (0.5,0,0), putting the handle 1 + 5 = 6 from the centre.
            Body.Velocity = new Vector3(1.0f*Body.transform.localScale.x/4.0f, 0.0f, 0.0f);
            this.VelocityButton.gameObject.SetActive(true);
            this.InitVelocityButton();

            Bootstrap.GetInstance().Game.HeadsUpDisplay.MoveModeView.GiveVelocityButton.gameObject.SetActive(false);

            if (arrow != null) {
                arrow.rectTransform.gameObject.SetActive(true);
            }
            this.PredictPath();
        }

        /// <summary>
        /// Colliders and the path are recomputed every frame because zoom and other bodies keep
        /// changing; a body whose velocity was removed shows no path.
        /// </summary>
        void Update () {
            this.CalculateColiderSize();
            if (this.VelocityButton.gameObject.activeSelf) {
                this.PredictPath();
            }
        }

        /// <summary>
        /// Restores the body's position, transform and velocity, not the handles.
        /// </summary>
        public void Reset() {
            Body.Position = originalBodyPosition;
            Body.transform.position = originalBodyPosition;
            Body.Velocity = originalVelocity;
        }

    }
}
