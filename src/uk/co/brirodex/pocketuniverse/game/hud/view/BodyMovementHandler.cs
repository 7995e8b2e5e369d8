/*
 * Lets the player drag the move handle across the horizontal plane through the origin. While the
 * button or a touch is held and the velocity handle is not moving, a ray hit on this object starts
 * a drag. Each frame of the drag, the handle and body follow the ray's plane hit through
 * UpdatePosition. Releasing ends the drag.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.hud.view {
    public class BodyMovementHandler : MonoBehaviour {

        private Plane movementPlane;
        public bool Moving = false;

        void Start () {
            this.movementPlane = new Plane(Vector3.up, Vector3.zero);
            this.Moving = false;
        }
        
        void Update () {
            // Touches simulate the mouse, so the mouse API below also handles touch.
            Input.simulateMouseWithTouches = true;
            GameController game = Bootstrap.GetInstance().Game;
            MoveModeController moveModeController = game.HeadsUpDisplay.MoveModeController;

            if (Input.GetMouseButton(0) && !moveModeController.VelocityButton.Moving) {
                Ray ray = game.Camera.ScreenPointToRay(Input.mousePosition);

                // Check if itself was hit
                RaycastHit[] hits = Physics.RaycastAll(ray);
                if (hits != null && hits.Length > 0) {
                    foreach (RaycastHit hit in hits) {
                        if (hit.collider.gameObject.GetComponent<BodyMovementHandler>() != null && hit.collider != null && hit.collider.gameObject == this.gameObject) {
                            // Once set, Moving stays true for the rest of the hold, even if the
                            // pointer leaves the collider.
                            this.Moving = true;
                        }
                    }
                }

                float distance;
                // The plane is y = 0, so dragged bodies stay at height zero. A ray parallel to the
                // plane gives no hit and no move.
                if (this.movementPlane.Raycast(ray, out distance)) {
                    Vector3 hitPoint = ray.GetPoint(distance);
                    if(this.Moving) {
                        this.transform.position = hitPoint;
                        moveModeController.UpdatePosition(hitPoint);
                    }
                }
            } else {
                this.Moving = false;
            }
        }
    }
}
