/*
 * Base for single-pointer gestures. Update tracks a pointer only while exactly one is down, takes
 * it when its phase is Began, then calls the subclass's parameterless Update to set active. Any
 * other pointer count clears both the pointer and active through Reset. The position properties
 * read the tracked pointer, so they are valid only while Pointer is not null.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * Allows the user to implement a one finger gesture that can be sub classed to create any one finger gesture.
 */

public abstract class OneFingerGestureRecognizer : GestureRecognizer
{
	private Pointer pointer;
	
	protected abstract void Update();

    public Vector2 CurrentPosition
    {
        get { return pointer.CurrentPosition; }
    }

    public Vector2 DeltaPosition
    {
        get { return pointer.DeltaPosition; }
    }

    public Vector2 PreviousPosition
    {
        get { return pointer.PreviousPosition; }
    }

    public Vector2 DownPosition
    {
        get { return pointer.DownPosition; }
    }

    public Vector2 TotalDeltaPosition
    {
        get { return pointer.TotalDeltaPosition; }
    }

    public float TimeSincePress
    {
        get { return pointer.Age; }
    }

    public int TapCount
    {
        get { return pointer.TapCount; }
    }

	public Pointer Pointer
	{
		get { return pointer; }
	}

	public void Reset()
	{
		pointer = null;
		active = false;
	}

	public override void Update(List<Pointer> pointers)
	{
		if(pointers.Count != 1)
		{
            Reset();
			return;
		}

		if(pointers[0].Phase == TouchPhase.Began)
		{
			pointer = pointers[0];
		}
		
		if(pointer != null)
		{
			Update();
		}		
	}
}
