/*
 * Attaches a floating name label to a body. Initialize creates a child TextMesh that shows the
 * body's name above it, and it does this only once per component. Update then turns the label to
 * face the camera and keeps it at a roughly constant on-screen size until the body is destroyed.
 * Update does nothing until Initialize has set both Body and Name.
 */
using System;
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game {
    public class BodyNameOverlay : MonoBehaviour {

        public TextMesh Name;
        public SimpleBody Body;

        private bool isInitialized = false;

        /// <summary>
        /// Later calls return early, so an overlay never creates a second label object.
        /// </summary>
        public void Initialize () {
            if (isInitialized) {
                return;
            }
            isInitialized = true;

            // Get componenet references

            Body = GetComponent<SimpleBody>();

            GameObject nameObj = new GameObject(Body.Name);
            Name = nameObj.AddComponent<TextMesh>();
            nameObj.transform.SetParent(transform, false);

            // Configure TextMesh

            Name.text = Body.Name;
            Name.alignment = TextAlignment.Center;
            Name.anchor = TextAnchor.LowerCenter;
            Name.fontSize = 64;
            // Black holes get a much higher label offset than other bodies, so the label clears
            // the larger visual.
            if(Body.Type == SimpleBody.BodyType.BlackHole) {
                Name.transform.localPosition = new Vector3(0, 5.5f, 0);
            } else {
                Name.transform.localPosition = new Vector3(0, 0.65f, 0);
            }
            Name.color = new Color(1, 1, 1, 0.7f);

            // A render queue of 3005 draws the label after objects in Unity's default transparent
            // queue (3000), so it shows over them.
            Name.GetComponent<MeshRenderer>().material.renderQueue = 3005;
            // Label visibility follows the labels setting only as it stands when Initialize runs.
            Name.gameObject.SetActive(Bootstrap.GetInstance().Settings.LabelsEnabled);
        }

        void Update () {
            if(Body != null && Name != null) {
                if(Body.IsDestroyed) {
                    // Disabling the component stops Update from running again for a destroyed
                    // body.
                    enabled = false;
                    Name.gameObject.SetActive(false);
                } else {
                    Vector3 toCamera = Bootstrap.GetInstance().Game.Camera.transform.position - Name.transform.position;
                    float distanceToCamera = toCamera.magnitude;

                    Vector3 bodyScale = Body.transform.lossyScale;
                    // Dividing by the body's world scale cancels the parent scaling, and
                    // multiplying by camera distance keeps the apparent size steady. For example,
                    // scale 2 at distance 500 gives x = 0.5 * 500 * 0.004 = 1. Near-zero scales
                    // are skipped to avoid dividing by zero.
                    if(bodyScale.magnitude > 0.01f) {
                        Name.transform.localScale = new Vector3(1.0f/bodyScale.x, 1.0f/bodyScale.y, 0) * distanceToCamera * 0.004f;
                    }

                    // The label looks at a point on the far side from the camera, so its forward
                    // axis points away and the text reads correctly. The camera's up vector keeps
                    // it upright.
                    Name.transform.LookAt(Name.transform.position - toCamera, Bootstrap.GetInstance().Game.Camera.transform.up);
                }
            }
        }

    }
}
