/*
 * Recognizes a fresh single touch in the frame where it begins, moved less than 25 times the
 * density multiplier by default.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse
{
	/*
	 * Recognizes a single finger that has just touched down without moving.
	 */
	public class PlacePlanetGestureRecognizer : OneFingerGestureRecognizer
	{
		private float timeThreshold;
		private float movementThreshold;

		public PlacePlanetGestureRecognizer(float movementThreshold)
		{
			Init(movementThreshold);
		}

		public PlacePlanetGestureRecognizer()
		{
			Init(25f);
		}

		private void Init(float movementThreshold)
		{
			this.movementThreshold = movementThreshold * LorriRioUtils.ScreenDensityMultiplier();
			Type = GestureType.PlacePlanet;
		}

		protected override void Update()
		{
			// Requiring phase Began makes active true only on the touch-down call, and TapCount 1
			// excludes repeated taps; on later calls active turns false.
			if (DeltaPosition.magnitude < movementThreshold && Pointer.Phase == TouchPhase.Began && Pointer.TapCount == 1)
			{
				active = true;
			}
			else
			{
				active = false;
			}
		}
	}
}
