/*
 * Orbits a camera around a focus point using a radius and two angles in degrees: pitch (zy) and
 * yaw (xz). MoveCamera rebuilds the camera position from these every LateUpdate. Pan, Zoom and
 * OrbitRotate change them directly and also feed decaying velocities that keep the camera moving
 * while VelocityActive is set. Following an object locks the focus to it and eases the camera
 * towards it over FollowAnimationTime seconds of unscaled time. Call Init after placing the camera
 * and setting Focus, because it derives the radius and angles from the current position.
 */
using uk.co.brirodex.pocketuniverse;
using UnityEngine;

namespace uk.co.lorririo.components {
	[RequireComponent(typeof(Camera))]
	public class CameraController : MonoBehaviour {

		new Camera camera;

		public float MinimumRadius = 1;
		public float MaximumRadius = 100;

		GameObject followedObject;

		Vector3 focus;
		float radius;
		float xz;
		float zy;

		float followAnimationScaleFactor;
		float followAnimationTime;
		/// <summary>
		/// Starting at 1 with a 1-second animation means the ease factor is already 1, so the
		/// camera snaps to its target until TransformSmoothly resets this to 0.
		/// </summary>
		float followAnimationNormalisedPosition = 1;

		public Vector3 Offset = Vector3.zero;

		/// <summary>
		/// Pending rotation of the focus around the camera; built up by RotateOnAxisDegrees,
		/// applied once and cleared in MoveCamera.
		/// </summary>
		Quaternion? axisRotation;

		public CameraController() {
			FollowAnimationTime = 1;
		}

		Camera Camera {
			get {
				if (camera == null) {
					camera = GetComponent<Camera>();
				}
				return camera;
			}
		}

		public GameObject FollowedObject {
			get {
				return followedObject;
			}
		}

		public float FollowAnimationTime {
			get {
				return followAnimationTime;
			}
			set {
				followAnimationTime = value;
				// Kept as a reciprocal so MoveCamera can turn elapsed seconds into 0..1 progress
				// by one multiply.
				followAnimationScaleFactor = 1 / followAnimationTime;
			}
		}

		public float XZRotation {
			get {
				return xz;
			}
		}

		public float ZYRotation {
			get {
				return zy;
			}
		}

		public float Radius {
			get {
				return radius;
			}
		}

		public Vector3 Focus {
			set {
				focus = value;
			}
			get {
				return focus;
			}
		}

		public bool VelocityActive {
			get;
			set;
		}

		Vector3 velocity;
		Vector3 angularVelocity;
		float zoomVelocity;

		public void Init() {
			Vector3 v = Camera.transform.position - focus;
			radius = v.magnitude;
			CalculateAngles();

			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;

			Offset = Vector3.zero;
		}

		void CalculateAngles() {
			Vector3 v = Camera.transform.position - focus;
			// Angles are measured from Vector3.back because MoveCamera places the camera at
			// (0,0,-radius) before rotating.
			// Euler x comes back as 0 to 360, so a camera below the focus (270 to 360) is read as a
			// negative pitch.
			Vector3 angles = Quaternion.FromToRotation(Vector3.back, v).eulerAngles;
			zy = angles.x > 180 ? angles.x - 360 : angles.x;
			xz = angles.y;
		}

		Vector3? originalFollowCameraPosition;

		public void FollowObject(GameObject target) {
			followedObject = target;
			PanToPosition(target.transform.position);
			TransformSmoothly();
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.gameObject.SetActive(true);
			// Recorded after the animation restarts so MoveCamera blends from this fixed point
			// instead of from the moving camera.
			originalFollowCameraPosition = Camera.transform.position;
		}

		public void TransformSmoothly() {
			followAnimationNormalisedPosition = 0;
		}

		public void UnfollowObject() {
			originalFollowCameraPosition = null;
			followedObject = null;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.gameObject.SetActive(false);
		}

		public void Zoom(float amount) {
			// Positive amounts zoom in; the inertia in MoveCamera keeps within the same limits.
			ZoomToRadius(radius - amount);
			// Zoom inertia; MoveCamera keeps applying it, shrinking it each frame.
			zoomVelocity += amount;
		}

		public void ZoomToRadius(float radius) {
			// Example: with limits 1..100, a request of 150 becomes 100 and -5 becomes 1.
			if (radius < MinimumRadius) {
				radius = MinimumRadius;
			} else if (radius > MaximumRadius) {
				radius = MaximumRadius;
			}

			this.radius = radius;

			if (Bootstrap.GetInstance() != null) Bootstrap.GetInstance().Game.RecalculateTrailSize();
		}

		public void Pan(Vector3 delta) {
			PanToPosition(focus + delta);
			// Halves the old velocity before adding delta; previous (2,0,0) plus delta (1,0,0)
			// gives (2,0,0). Panning also stops following.
			velocity = velocity * 0.5f + delta;
			UnfollowObject();
		}

		public void PanToPosition(Vector3 position) {
			focus = position;
		}

		public void OrbitRotateToAngles(float zy, float xz) {
			OrbitRotateToAnglesDegrees(zy * Mathf.Rad2Deg, xz * Mathf.Rad2Deg);
		}

		public void OrbitRotate(float deltaZy, float deltaXz) {
			OrbitRotateDegrees(deltaZy * Mathf.Rad2Deg, deltaXz * Mathf.Rad2Deg);
		}

		public void OrbitRotateToAnglesDegrees(float zy, float xz) {
			this.zy = zy;
			this.xz = xz;

			CorrectAngles();
		}

		void CorrectAngles() {
			// Pitch stays within ±89 so the camera never sits straight above or below the focus;
			// yaw wraps, so 370 becomes 10 and -30 becomes 330.
			if (zy > 89) {
				zy = 89;
			} else if (zy < -89) {
				zy = -89;
			}
			if (xz > 360) {
				xz = xz % 360;
			} else if (xz < 0) {
				xz = 360 + (xz % 360);
			}
		}

		public void OrbitRotateDegrees(float deltaZy, float deltaXz) {
			OrbitRotateToAnglesDegrees(zy + deltaZy, xz + deltaXz);
			angularVelocity = angularVelocity * 0.5f + new Vector3(deltaZy, deltaXz);
		}

		public void RotateOnAxis(Vector3 axis, float radians) {
			RotateOnAxisDegrees(axis, radians * Mathf.Rad2Deg);
		}

		public void RotateOnAxisDegrees(Vector3 axis, float degrees) {
			if (axisRotation == null) {
				axisRotation = Quaternion.identity;
			}

			// Turns compose into one pending rotation, applied at the next MoveCamera.
			axisRotation = axisRotation * Quaternion.Euler(axis * degrees);
		}

		public void MoveCamera() {
			if (followedObject != null) {
				focus = followedObject.transform.position;
				// The radius is kept at least the followed object's x scale.
				if (Radius < followedObject.transform.localScale.x) {
					ZoomToRadius(followedObject.transform.localScale.x);
				}
			}

			followAnimationNormalisedPosition += Time.unscaledDeltaTime;
			// Ease-out over the follow time: with a 1-second time and 0.5 s elapsed, progress 0.5
			// becomes 1 - 0.25 = 0.75.
			float transformationFactor = Mathf.Clamp01(followAnimationNormalisedPosition * followAnimationScaleFactor);
			transformationFactor = Mathf.Clamp01(1 - (transformationFactor - 1) * (transformationFactor - 1));

			if (axisRotation != null) {
				// Rotates the focus about the camera position, then re-derives the angles so the
				// orbit matches the new view.
				focus -= Camera.transform.position;
				focus = (Vector3)(axisRotation * focus);
				focus += Camera.transform.position;
				CalculateAngles();
			}

			Vector3 v = new Vector3(0, 0, -radius);
			v = Quaternion.Euler(new Vector3(zy, xz)) * v;
			Vector3 positionOffset = Camera.transform.right * Offset.x + Camera.transform.up * Offset.y
				+ Camera.transform.forward * Offset.z;
			// While following, the blend starts from the recorded position; otherwise it starts
			// from the current position each frame.
			if (originalFollowCameraPosition.HasValue) {
				Camera.transform.position = Vector3.Lerp(originalFollowCameraPosition.Value, v + focus,
					transformationFactor);
			} else {
				Camera.transform.position = Vector3.Lerp(Camera.transform.position, v + focus,
					transformationFactor);
			}
			// The look target moves from straight ahead towards the focus with the same factor, so
			// the view turns gradually.
			Camera.transform.LookAt(Vector3.Lerp(Camera.transform.position + Camera.transform.forward * radius, focus, transformationFactor),
				Vector3.up);

			// Lerp clamps 2f² to 1, so the full offset applies once the factor passes about 0.71;
			// it is subtracted, moving the camera against Offset.
			Camera.transform.position -= Vector3.Lerp(Vector3.zero, positionOffset, 2f * Mathf.Pow(transformationFactor, 2f));

			axisRotation = null;

			if (VelocityActive) {
				focus += velocity;
				OrbitRotateToAnglesDegrees(zy + angularVelocity.x, xz + angularVelocity.y);
			}
			if (zoomVelocity != 0) ZoomToRadius(radius - zoomVelocity);

			// Per-frame decay: velocities fall by 5% per frame and zoom by 24%, so after 10 frames
			// zoom keeps about 6%.
			float velocityFactor = 0.95f;
			velocity *= velocityFactor;
			angularVelocity *= velocityFactor;
			zoomVelocity *= velocityFactor * 0.8f;
		}

		void LateUpdate() {
			MoveCamera();
		}

		public void ResetVelocity() {
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
			zoomVelocity = 0;
		}
	}
}
