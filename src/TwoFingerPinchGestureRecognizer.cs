/*
 * Recognizes two fingers spreading or closing: the spacing changes while the midpoint and angle
 * stay nearly still.
 */
using UnityEngine;

/*
 * Allows the user to implement a two finger pinch gesture.
 */

public class TwoFingerPinchGestureRecognizer : TwoFingerGestureRecognizer
{
	private float movementThreshold;
	private float rotationThreshold;
	private float pinchThreshold;

	public TwoFingerPinchGestureRecognizer(float movementThreshold, float pinchThreshold, float rotationThreshold)
	{
		Init(movementThreshold, pinchThreshold, rotationThreshold);
	}

	public TwoFingerPinchGestureRecognizer()
	{
		Init(3f, 1f, 0.2f);
	}

	private void Init(float movementThreshold, float pinchThreshold, float rotationThreshold)
	{
		this.movementThreshold = movementThreshold * LorriRioUtils.ScreenDensityMultiplier();
		this.rotationThreshold = rotationThreshold;
		this.pinchThreshold = pinchThreshold * LorriRioUtils.ScreenDensityMultiplier();
		Type = GestureType.TwoFingerPinch;
	}

	protected override void Update()
	{
		// Mathf.Abs lets both spreading and closing count; the defaults are 3 and 1 times the
		// density multiplier and 0.2 degrees, so a spacing change of 1.5 at multiplier 1 passes.
		if (DeltaPointerMidPoint.magnitude < movementThreshold && Mathf.Abs(DeltaDistanceBetweenPointers) > pinchThreshold &&
			Mathf.Abs(DeltaRotation) < rotationThreshold)
		{
			active = true;
		}

        if (Debug.isDebugBuild && active)
            Debug.Log("Two Finger Pinch Gesture Recognized");
	}
}
