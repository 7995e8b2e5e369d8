/*
 * Drives the orbit camera: the scroll wheel zooms and right-button drags orbit it, and the
 * camera's own velocity is paused while the button is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using uk.co.lorririo.components;

namespace uk.co.brirodex.pocketuniverse.input {
    public class GraphicAssetCreatorInputController : MonoBehaviour {
        public CameraController CameraController;

        private Vector3 lastMousePosition;

        private void Update() {
            Input.simulateMouseWithTouches = false;

            CameraController.Zoom( Input.mouseScrollDelta.y*0.01f );
            if( Input.GetMouseButtonDown( 1 ) ) {
                lastMousePosition = Input.mousePosition;
                CameraController.VelocityActive = false;
                return;
            }
            else if( Input.GetMouseButton( 1 ) ) {
                Vector3 movement = Input.mousePosition - lastMousePosition;
                // Each pixel of drag turns the camera 0.1 degrees, so 50 pixels to the right gives
                // 5; vertical movement is inverted.
                CameraController.OrbitRotateDegrees( -movement.y * 0.1f, movement.x * 0.1f );
                lastMousePosition = Input.mousePosition;
            }

            if( Input.GetMouseButtonUp( 1 ) ) {
                CameraController.VelocityActive = true;
            }
        }
    }
}
