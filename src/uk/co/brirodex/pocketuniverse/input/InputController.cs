/*
 * Turns pointer input into game actions. Screen points are cast onto the horizontal plane through
 * the origin, and the launched body under the pointer is recorded on the way. Double-click and
 * long-press only act when input is active, the tutorial is hidden and the state machine is in
 * Play. CalculateOrbitVelocity uses the physics controller's constants to give the speed of a
 * circular orbit.
 */
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using UnityEngine.EventSystems;

namespace uk.co.brirodex.pocketuniverse.input
{
	public class InputController : MonoBehaviour {
		public CameraMovementMode CameraMoveMode;
		public EventSystem EventSystem;
		public TouchInputController Touch;
		public MouseInputController Mouse;
		
		public float LaunchSensitivityMultiplier = 1;
		
		/// <summary>
		/// The plane is y = 0 with its normal pointing up, and all world positions from the pointer
		/// lie on it.
		/// </summary>
		private Plane movementPlane = new Plane(Vector3.up, Vector3.zero);

		public bool Active { get; set; }
		public bool CanPlaceBody 
		{
			get 
			{
				Bootstrap bootstrap = Bootstrap.GetInstance();
				return (GameState)bootstrap.StateMachine.CurrentStateKey == GameState.Play;
			}
		}
		public SimpleBody BodyUnderPointer { get; set; }
		public Plane MovementPlane { get { return movementPlane; } }
		
		#region Public Methods
		public void OnDoubleClickBody(GameObject gameObject) {
			if(!Active || Bootstrap.GetInstance().Tutorial.gameObject.activeSelf || (GameState)Bootstrap.GetInstance().StateMachine.CurrentStateKey != GameState.Play) {
				return;
			}

			Bootstrap.GetInstance().Game.CameraController.FollowObject(gameObject);
		}

		public void OnLongPressBody(GameObject gameObject) {
			if(!Active || Bootstrap.GetInstance().Tutorial.gameObject.activeSelf || (GameState)Bootstrap.GetInstance().StateMachine.CurrentStateKey != GameState.Play) {
				return;
			}

			SimpleBody body = gameObject.GetComponent<SimpleBody>();

			// The body to edit is stored before the transition, so it is already set when EditMode
			// is entered.
			Bootstrap.GetInstance().Game.BodyController.EditingBody = body;
			Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.EditMode);
		}
		
		public Vector3? ScreenToWorldPosition(Vector2 position) {
			Bootstrap bootstrap = Bootstrap.GetInstance();
			Camera camera = bootstrap.Game.Camera;
			Vector3? worldPosition = null;

			// The value is cleared on every call, so a stale body is not kept when the ray misses.
			BodyUnderPointer = null;
			
			Ray ray = camera.ScreenPointToRay(position);

			float distance;
			// If the ray is parallel to the plane or points away from it, the method returns null
			// and leaves BodyUnderPointer empty.
			if(MovementPlane.Raycast(ray, out distance)){
				worldPosition = ray.GetPoint(distance);
				
				// Check to see if we're pointing at a body that's launched or not
				RaycastHit[] hits = Physics.RaycastAll(ray);
				if(hits != null && hits.Length > 0) {
					// The first launched body in the hit array is kept, and bodies not yet
					// launched are skipped.
					foreach(RaycastHit hit in hits) 
					{
						SimpleBody selectedBody = hit.collider.gameObject.GetComponent<SimpleBody>();
						if(selectedBody != null && selectedBody.IsLaunched) 
						{
							BodyUnderPointer = selectedBody;
							break;
						}
					}
				}
			}
			
			return worldPosition;
		}
		
		public Vector3 CalculateOrbitVelocity(SimpleBody centralBody, Vector3 position){
			Vector3 relativePosition = position - centralBody.Position;
			if(relativePosition.magnitude == 0){
				return Vector3.zero;
			}
			
			PhysicsController pc = Bootstrap.GetInstance().Game.Physics;
			// This gives v = sqrt(G·M / (r·d²)), the circular speed under the same inverse-square
			// law, scaled by DistanceMultiplier. For example, G = 1, M = 100, r = 4 and d = 1 give
			// v = 5.
			float v = pc.GravitationalConstant * centralBody.Mass / (relativePosition.magnitude * Mathf.Pow(pc.DistanceMultiplier, 2));
			v = Mathf.Sqrt(v);
			// Crossing the up normal with the offset gives an in-plane tangent. An offset along +x
			// gives −z, so the order of the operands fixes which way the orbit turns.
			Vector3 velocity = Vector3.Cross(MovementPlane.normal, relativePosition).normalized;
			return velocity * v;
		}
		#endregion
	}
}
