/*
 * Recognizes two fingers moving together: the midpoint travels while the spacing and angle between
 * them stay nearly fixed.
 */
using UnityEngine;

/*
 * Allows the user to implement a two finger pan gesture.
 */

public class TwoFingerPanGestureRecognizer : TwoFingerGestureRecognizer
{
	private float movementThreshold;
	private float rotationThreshold;
	private float pinchThreshold;

	public TwoFingerPanGestureRecognizer(float movementThreshold, float pinchThreshold, float rotationThreshold)
	{
		Init(movementThreshold, pinchThreshold, rotationThreshold);
	}

	public TwoFingerPanGestureRecognizer()
	{
		Init(3f, 2f, 1f);
	}

	private void Init(float movementThreshold, float pinchThreshold, float rotationThreshold)
	{
		this.movementThreshold = movementThreshold * LorriRioUtils.ScreenDensityMultiplier();
		this.rotationThreshold = rotationThreshold;
		this.pinchThreshold = pinchThreshold * LorriRioUtils.ScreenDensityMultiplier();
		Type = GestureType.TwoFingerPan;
	}

	protected override void Update()
	{
		// Defaults are 3 for movement and 2 for pinch, both times the density multiplier, and 1
		// degree unscaled for rotation; active is only set here and goes false through Reset when
		// the count leaves two.
		if (DeltaPointerMidPoint.magnitude > movementThreshold && Mathf.Abs(DeltaDistanceBetweenPointers) < pinchThreshold &&
			Mathf.Abs(DeltaRotation) < rotationThreshold)
		{
			active = true;
		}

        if (Debug.isDebugBuild && active)
            Debug.Log("Two Finger Pan Gesture Recognized");
	}
}
