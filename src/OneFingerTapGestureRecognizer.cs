using UnityEngine;

/*
 * Allows the user to implement a one finger tap gesture that can be subclassed 
 * to implement any one finger tap gesture.
 */

public class OneFingerTapGestureRecognizer : OneFingerGestureRecognizer
{
	private float timeThreshold;
	private float movementThreshold;

	public OneFingerTapGestureRecognizer(float timeThreshold, float movementThreshold)
	{
		Init(timeThreshold, movementThreshold);
	}

	public OneFingerTapGestureRecognizer()
	{
		Init(0.2f, 25f);
	}

	private void Init(float timeThreshold, float movementThreshold)
	{
		this.timeThreshold = timeThreshold;
		this.movementThreshold = movementThreshold * LorriRioUtils.ScreenDensityMultiplier();
		Type = GestureType.OneFingerTap;
	}

	protected override void Update()
	{
		// Fires only in the frame the finger lifts, if the press was shorter than the threshold
		// and the last frame's movement was small.
		if (TimeSincePress < timeThreshold && DeltaPosition.magnitude < movementThreshold && Pointer.Phase == TouchPhase.Ended && Pointer.TapCount == 1)
		{
			active = true;
		}
		else
		{
			active = false;
		}
	}
}
