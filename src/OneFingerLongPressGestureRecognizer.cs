/*
 * Reports a long press: one tracked pointer held longer than timeThreshold seconds, 1 by default,
 * without moving far.
 */
using UnityEngine;

/*
 * Allows the user to implement a one finger long press gesture.
 */

public class OneFingerLongPressGestureRecognizer : OneFingerGestureRecognizer
{
	private float timeThreshold;
	private float movementThreshold;

	public OneFingerLongPressGestureRecognizer(float timeThreshold, float movementThreshold)
	{
		Init(timeThreshold, movementThreshold);
	}

	public OneFingerLongPressGestureRecognizer()
	{
		Init(1f, 25f);
	}

	private void Init(float timeThreshold, float movementThreshold)
	{
		this.timeThreshold = timeThreshold;
		this.movementThreshold = movementThreshold * LorriRioUtils.ScreenDensityMultiplier();
		Type = GestureType.OneFingerLongPress;
	}

	protected override void Update()
	{
		// The check uses DeltaPosition, not TotalDeltaPosition, against 25 times the screen
		// density multiplier by default; active is recomputed on every call.
		if(TimeSincePress > timeThreshold && DeltaPosition.magnitude < movementThreshold && Pointer.TapCount == 1)
        {
			active = true;
		}
		else
		{
			active = false;
		}
	}
}
