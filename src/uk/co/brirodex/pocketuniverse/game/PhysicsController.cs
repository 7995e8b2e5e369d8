using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.physics;
using uk.co.brirodex.pocketuniverse.progress;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game
{
	/// <summary>
	/// Runs gravity and heat exchange each fixed step, switching from a direct pairwise sum to a
	/// Barnes-Hut octree once there are MaxBodiesForSimpleForceCalculation bodies or more.
	/// </summary>
	public class PhysicsController : MonoBehaviour
	{
		public const int MaxBodiesForSimpleForceCalculation = 100; // Max 100 bodies using simple N-Body calculation
		public float GravitationalConstant = 1;
		public float DistanceMultiplier = 1;
		public float SofteningParameter = 25;
		public float TimeBetweenTemperatureUpdates = 1f/10f; // Only update the temperature every 1/10 of a second to save cpu time
		public float GravitationalAccuracy = 0.5f; // Lower values are more accurate but more cpu intensive to calculate F (gravitational force)
		public float Goldilocks = 0.2f;
		public float TemperatureMultiplier = 1;
		public bool IsTimePaused = false;
		private float savedTimeScale = 0;
		public PathPredictor PathPredictor;
		
		private Octree<PocketUniverseOctreeData> octree;
		
		private float timeSinceTemperatureUpdate = 0;
		public float LerpTime = 0;
		private float timeSinceLastLerp = 0;
		
		#region Unity Event Methods
		private void Awake()
		{
			octree = new Octree<PocketUniverseOctreeData>(1024);
		}

		private void Update()
		{
			// Fraction of the current fixed step already elapsed, clamped to 0..1 for
			// interpolating between physics steps; reset to 0 at the start of each FixedUpdate.
			LerpTime = Mathf.Clamp01(timeSinceLastLerp / Time.fixedDeltaTime);
			timeSinceLastLerp += Time.deltaTime;

			Bootstrap bootstrap = Bootstrap.GetInstance();
			float distanceFromCentre = (bootstrap.Game.CameraController.Focus - Vector3.zero).magnitude;
			if(distanceFromCentre >= 5000)
			{
				bootstrap.Achievements.TriggerAchievement(AchievementKeys.MoveFarAway);
			}
		}

		private void FixedUpdate()
		{
			timeSinceLastLerp = 0;

			Bootstrap bootstrap = Bootstrap.GetInstance();
			System.Collections.Generic.List<SimpleBody> bodies = bootstrap.Game.Bodies;
			
			if(bodies != null && bodies.Count > 0)
			{
				// With exactly 100 bodies the octree path is taken, since the test is strictly
				// less than.
				if (bodies.Count < MaxBodiesForSimpleForceCalculation) // Just use simple N-Body calculation on lower number of bodies
				{
					SimpleNBodyCalculation();
				}
				else // Otherwise use Barnes-Hut calculation...
				{
					// The octree is rebuilt from scratch each step because every body may have
					// moved since the last one.
					octree.Clear();
					float largestRadii = 0, radii = 0;
					foreach (SimpleBody body in bodies) // Find the radius of the outer most point from the centre of 0,0,0
					{
						radii = body.Position.sqrMagnitude; // Distance squared from centre
						if (radii > largestRadii)
						{
							largestRadii = radii; // Keep track of largest (squared) distance
						}
					}

					// The region is a cube centred on the origin whose half side is the farthest
					// body's distance, so every body falls inside it. For a farthest body at (30,
					// 40, 0) the cube spans -50.1 to 50.1 on each axis.
					largestRadii = Mathf.Sqrt(largestRadii) + 0.1f; // Take square root and add a touch extra due to floating point inaccuracies

					octree.SetRegion(new OctreeRegion(Vector3.one * -largestRadii, Vector3.one * largestRadii));
					
					// Fill the octree
					foreach (SimpleBody body in bodies) {
						octree.RegisterElement(body);
					}

					foreach (SimpleBody body in bodies)
					{
						PocketUniverseOctreeResult result = BarnesHutNBodyCalculation(octree.Root, body);
						// As on the simple path, a locked body takes no force, so none piles up
						// for when it is unlocked.
						if (!body.IsPositionLocked)
						{
							body.ApplyForce(result.Force);
						}
						if (bootstrap.Settings.TemperatureEnabled && timeSinceTemperatureUpdate >= TimeBetweenTemperatureUpdates) 
						{
							// The octree sum starts from zero, so 500 is subtracted here to match
							// the simple path, which starts its heat total at -500.
							float temperatureGap = result.Heat - body.Temperature - 500;
							// Bodies warm quickly, taking half the gap, and cool slowly, taking a
							// twentieth. A gap of +100 adds 50, while a gap of -100 removes only
							// 5.
							if(temperatureGap > 0)
							{
								body.Temperature += temperatureGap * 0.5f;
							}
							else
							{
								body.Temperature += temperatureGap * 0.05f;
							}
						}
					}
				}

				// The reset happens after both calculations have read the timer, so every body in
				// this step sees the same decision about updating temperature.
				if (timeSinceTemperatureUpdate >= TimeBetweenTemperatureUpdates) {
					timeSinceTemperatureUpdate = 0;
				}
				timeSinceTemperatureUpdate += Time.deltaTime;
			}
		}
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Direct O(n²) sum over every pair. Each body's temperature is updated as soon as its own
		/// sum is finished, so bodies later in the list read the new temperatures of earlier ones.
		/// </summary>
		private void SimpleNBodyCalculation()
		{
			Bootstrap bootstrap = Bootstrap.GetInstance();
			System.Collections.Generic.List<SimpleBody> bodies = bootstrap.Game.Bodies;

			foreach (SimpleBody A in bodies)
			{
				Vector3 combinedGravityForce = Vector3.zero;
				// This is the ambient baseline: a body with no heat from its neighbours drifts
				// toward -500.
				float heat = -500;
				foreach (SimpleBody B in bodies)
				{
					if (A != B) { // Don't calculate gravitational effect on self
						combinedGravityForce += (A.IsRepulsiveGravity ? -1f : 1f) * CalculateGravitationalForce(A.Mass, A.Position, B.Mass, B.Position);
						
						if (timeSinceTemperatureUpdate >= TimeBetweenTemperatureUpdates) {
							// A neighbour's contribution is scaled by mass over 10000, so a body
							// of mass 10000 gives off its full temperature.
							heat += CalculateHeat(A, B.Temperature * (B.Mass / 10000f) , B.Position);
						}
					}
				}

				// Locked bodies still exchange heat below; only the force is skipped.
				if(!A.IsPositionLocked)
				{
					A.ApplyForce(combinedGravityForce);
				}

				if (bootstrap.Settings.TemperatureEnabled && timeSinceTemperatureUpdate >= TimeBetweenTemperatureUpdates) {
					float temperatureGap = heat - A.Temperature;
					if(temperatureGap > 0)
					{
						A.Temperature += temperatureGap * 0.5f;
					}
					else
					{
						A.Temperature += temperatureGap * 0.05f;
					}
				}
			}
		}

		private PocketUniverseOctreeResult BarnesHutNBodyCalculation(OctreeNode<PocketUniverseOctreeData> node, SimpleBody body) {
			// A node holding a single body is used directly, since there is nothing further to
			// approximate.
			if(node.Data.Count == 1) { // This is a leaf node with just this body's octree data
				// The body's own leaf gives nothing, as the simple path skips the body itself.
				if (node.Data.Element == (IOctreeElement) body) {
					return new PocketUniverseOctreeResult(Vector3.zero, 0);
				}
				return new PocketUniverseOctreeResult(
					(body.IsRepulsiveGravity ? -1f : 1f) * CalculateGravitationalForce(body.Mass, body.Position, node.Data.Mass, node.Data.CenterOfMass),
					CalculateHeat(body, node.Data.Heat * (node.Data.Mass / 10000f), node.Data.CenterOfHeat)
				);
			}
			
			float ratio;
			// The ratio is side length over distance. When the body sits exactly on the node
			// centre, the division gives infinity and the node is opened.
			ratio = node.Region.SideLength / (node.Region.Center - body.Position).magnitude; // Ratio of s / d

			// Larger GravitationalAccuracy values let bigger or nearer nodes count as a single
			// mass. For example, with θ = 0.5 a node of side 10 is lumped together only when it is
			// more than 20 away.
			if(ratio < GravitationalAccuracy) { // If ratio is less than θ the distance of the body from this node's center is far enough away to consider the node's sub-tree as one big body
				// Heat is the node's mass-weighted mean temperature, so Heat * Mass / 10000 is the
				// simple path's sum of temperature * mass / 10000 over the node's bodies.
				return new PocketUniverseOctreeResult(
					(body.IsRepulsiveGravity ? -1f : 1f) * CalculateGravitationalForce(body.Mass, body.Position, node.Data.Mass, node.Data.CenterOfMass),
					CalculateHeat(body, node.Data.Heat * (node.Data.Mass / 10000f), node.Data.CenterOfHeat)
				);
			}
			
			Vector3 gravitationalForce = Vector3.zero;
			float heat = 0;

			// Continue deeper into the tree...
			if(node.Children != null) {
				foreach (OctreeNode<PocketUniverseOctreeData> child in node.Children) {
					if(child.Data.Count > 0) {
						PocketUniverseOctreeResult result = BarnesHutNBodyCalculation(child, body);
						gravitationalForce += result.Force;
						heat += result.Heat;
					}
				}
			}

			return new PocketUniverseOctreeResult(gravitationalForce, heat);
		}

		/// <summary>
		/// SofteningParameter is added to r², so the force stays finite when the distance is zero.
		/// In that case the normalized vector is zero and no force results.
		/// </summary>
		public Vector3 CalculateGravitationalForce(float bodyMass, Vector3 bodyPosition, float mass, Vector3 center)
		{
			// Massless nodes or bodies exert no pull, and returning early here skips the
			// normalize.
			if(mass == 0)
			{
				return Vector3.zero;
			}

			// Using: F = (G * m1 * m2) / r^2;
			float modifiedGravitation = GravitationalConstant * bodyMass * mass;
			Vector3 distanceVector = (center - bodyPosition) * DistanceMultiplier;
			float distanceSqrMag = distanceVector.sqrMagnitude;
			return distanceVector.normalized * (modifiedGravitation / (distanceSqrMag + SofteningParameter));
		}

		public float CalculateHeat(SimpleBody body, float heat, Vector3 center) {
			Vector3 directionFromRelativeCenter = center - body.Position;
			// The unit vector is added so that the squared length is at least 1 at any non-zero
			// distance. At zero distance the normalized vector is zero, so no heat is given. At
			// distance 10 with Goldilocks 0.2, the length is 2 + 1 = 3 and the divisor is 9.
			Vector3 goldenVector = directionFromRelativeCenter * Goldilocks + directionFromRelativeCenter.normalized;
			float distanceSqrMag = goldenVector.sqrMagnitude;
			if (distanceSqrMag == 0)
			{
				return 0;
			}

			return (TemperatureMultiplier * heat) / distanceSqrMag;
		}
		#endregion

		/// <summary>
		/// Calling this again while paused returns early, so the time scale saved on the first
		/// pause is not overwritten with 0.
		/// </summary>
		public void SetTimePaused()
		{
			if (IsTimePaused)
			{
				return;
			}
			IsTimePaused = true;
			savedTimeScale = Time.timeScale;
			SetTimeSpeed0();
		}

		public void ResumeSavedTimeSpeed() 
		{
			IsTimePaused = false;
			// Only the button that matches the restored speed is disabled; every other button
			// stays clickable.
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed0Button.interactable = savedTimeScale != 0;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed1Button.interactable = savedTimeScale != 0.5f;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed2Button.interactable = savedTimeScale != 1;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed3Button.interactable = savedTimeScale != 3;
			Time.timeScale = savedTimeScale;
		}

		/// <summary>
		/// Each speed button is disabled while its own speed is active, so the pressed state reads
		/// as the current speed.
		/// </summary>
		public void SetTimeSpeed0()
		{
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed0Button.interactable = false;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed1Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed2Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed3Button.interactable = true;
			Time.timeScale = 0;
		}

		public void SetTimeSpeed1()
		{
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed0Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed1Button.interactable = false;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed2Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed3Button.interactable = true;
			Time.timeScale = 0.5f;
			IsTimePaused = false;
		}

		public void SetTimeSpeed2()
		{
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed0Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed1Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed2Button.interactable = false;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed3Button.interactable = true;
			Time.timeScale = 1;
			IsTimePaused = false;
		}

		public void SetTimeSpeed3()
		{
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed0Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed1Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed2Button.interactable = true;
			Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed3Button.interactable = false;
			Time.timeScale = 3;
			IsTimePaused = false;
		}
	}
}
