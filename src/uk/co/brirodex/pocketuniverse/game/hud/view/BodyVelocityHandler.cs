/*
 * Lets the player drag the body this component sits on across the horizontal plane through the
 * origin while button 0 or a touch is held. Moving starts when a ray from the pointer hits this
 * object's collider. While Moving is set, the body follows the plane point each frame and the move
 * controller redraws its arrow and updates the velocity. On release, the velocity is removed if
 * the body ends near the move button; otherwise it is set from the final position.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class BodyVelocityHandler : MonoBehaviour
    {
        Plane movementPlane;

        public bool Moving;

        void Start()
        {
            movementPlane = new Plane(Vector3.up, Vector3.zero);
            Moving = false;
        }

        void Update()
        {
            // Makes touches report as mouse button 0, so the same checks serve mouse and touch.
            Input.simulateMouseWithTouches = true;
            GameController game = Bootstrap.GetInstance().Game;
            MoveModeController moveController = game.HeadsUpDisplay.MoveModeController;
            // Dragging the body is skipped while the move button itself is being moved.
            if (Input.GetMouseButton(0) && moveController.MoveButton.Moving == false)
            {
                Ray ray = game.Camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(ray);
                if (hits != null && hits.Length > 0)
                {
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.gameObject.GetComponent<BodyVelocityHandler>() != null && hit.collider != null &&
                            hit.collider.gameObject == gameObject)
                        {
                            Moving = true;
                        }
                    }
                }

                float castResult;
                if (movementPlane.Raycast(ray, out castResult))
                {
                    Vector3 castPoint = ray.GetPoint(castResult);
                    if (Moving)
                    {
                        transform.position = castPoint;

                        moveController.DrawVelocityArrow();
                        moveController.UpdateVelocity(transform.position);
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Check if relatively close to centre, if it is - zero the velocity
                Vector3 delta = transform.position - moveController.MoveButton.transform.position;
                // The threshold is half the edited body's x scale. For example, a scale of 2 means
                // ending within 1 unit of the move button removes the velocity.
                if (delta.magnitude < moveController.Body.transform.localScale.x * 0.5f)
                {
                    moveController.RemoveVelocity();
                }
                else
                {
                    moveController.UpdateVelocity(transform.position);
                }
                Moving = false;
            }
            else
            {
                Moving = false;
            }
        }
    }
}
