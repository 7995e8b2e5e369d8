/*
 * Base for two-pointer gestures. Pointers are tracked only while exactly two are down and are
 * captured whenever either has just begun; the subclass's Update runs once both are set. The
 * distance, midpoint and rotation properties compare the pair's current and previous positions, so
 * both pointers must be non-null.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * Allows the user to implement a two finger gestrue that can be subclassed to implement any two finger gesture.
 */

public abstract class TwoFingerGestureRecognizer : GestureRecognizer
{
	private Pointer pointer1;
	private Pointer pointer2;

	protected abstract void Update();

	public float CurrentDistanceBetweenPointers
	{
		get { return (pointer1.CurrentPosition - pointer2.CurrentPosition).magnitude; }
	}

	public float PreviousDistanceBetweenPointers
	{
		get { return (pointer1.PreviousPosition - pointer2.PreviousPosition).magnitude; }
	}

	public float DeltaDistanceBetweenPointers
	{
		get { return CurrentDistanceBetweenPointers - PreviousDistanceBetweenPointers; }
	}

	public Vector2 CurrentPointerMidPoint
	{
		get { return (pointer1.CurrentPosition + pointer2.CurrentPosition) * 0.5f; }
	}

	public Vector2 PreviousPointerMidPoint
	{
		get { return (pointer1.PreviousPosition + pointer2.PreviousPosition) * 0.5f; }
	}

	public Vector2 DeltaPointerMidPoint
	{
		get { return CurrentPointerMidPoint - PreviousPointerMidPoint; }
	}

	public float DeltaRotation
	{
		// Vector2.Angle returns an unsigned angle in degrees, 0 to 180, so turning either way
		// gives a positive value; a pair offset changing from (100,0) to (100,10) gives about 5.7.
		get { return Vector2.Angle(pointer1.PreviousPosition - pointer2.PreviousPosition, pointer1.CurrentPosition - pointer2.CurrentPosition); }
	}

	public void Reset()
	{
        pointer1 = null;
        pointer2 = null;
		active = false;
	}

	public override void Update(List<Pointer> pointers)
	{
		if (pointers.Count != 2)
		{
            Reset();
			return;
		}

		if ((pointers[0].Phase == TouchPhase.Began || pointers[1].Phase == TouchPhase.Began))
		{
			pointer1 = pointers[0];
			pointer2 = pointers[1];
		}

		if(pointer1 != null && pointer2 != null)
		{
			Update();
		}
	}
}
