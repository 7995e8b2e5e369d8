/*
 * Turns Unity touches into a list of Pointer objects and feeds that list to the registered
 * recognizers on each Update. Live touches are added or updated by finger id. Ended or cancelled
 * touches are updated one last time and queued for removal on the next call. Once a single
 * recognizer is active, it is locked in and alone receives updates, raising OnGestureRecognized on
 * every call until it goes inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/*
 * Class deals with converting all registered Touch events and mouse presses to point events.
 * Maintains a list of all registered pointers and passes them to Gesture Recognizers to update.
 */
	
public class PointerInputHandler
{
	/// <summary>
	/// Holds the most recently constructed handler; GetInstance returns null until one exists.
	/// </summary>
	private static PointerInputHandler instance;

	public OnGestureRecognizedEvent OnGestureRecognized;

    private List<Pointer> pointers;
    private List<Pointer> pointersToDispose;
	private List<GestureRecognizer> recognizers;
	private GestureRecognizer activeRecognizer;

	public PointerInputHandler()
	{
		instance = this;

        pointers            = new List<Pointer>();
        pointersToDispose   = new List<Pointer>();

		recognizers = new List<GestureRecognizer>();

        OnGestureRecognized = new OnGestureRecognizedEvent();
    }

	public static PointerInputHandler GetInstance()
	{
		return instance;
	}

    public void Update()
	{
        // Removal is delayed by one call so recognizers still see a pointer in its Ended phase,
        // which tap detection needs.
        DisposePointers();

        foreach (Touch touch in Input.touches)
		{
            if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {
                DeregisterTouch(touch);
            }
			else
			{
                RegisterTouch(touch);
            }
        }

		if (activeRecognizer != null)
		{
			activeRecognizer.Update(pointers);

			if (activeRecognizer.IsActive())
			{
				OnGestureRecognized.Invoke(activeRecognizer);
			}
			else
			{
				// Clearing the lock makes the next call poll all recognizers again; while one is
				// locked, the others are not updated.
				activeRecognizer = null;
			}
		}
		else
		{
			int activeCount = 0;

			foreach(GestureRecognizer recognizer in recognizers)
			{
				recognizer.Update(pointers);

				if (recognizer.IsActive())
				{
					activeRecognizer = recognizer;
					activeCount++;
				}
			}

			// When two or more become active in the same call, the result counts as ambiguous and
			// none is kept or reported.
			if (activeCount > 1)
			{
				activeRecognizer = null;
			}
			else if (activeRecognizer != null && activeRecognizer.IsActive())
			{
				OnGestureRecognized.Invoke(activeRecognizer);
			}
		}
    }

    private void DisposePointers()
    {
        foreach(Pointer pointer in pointersToDispose)
        {
            pointers.Remove(pointer);
        }

        pointersToDispose.Clear();
    }

    private bool IsAlreadyRegistered(int fingerId)
    {
        foreach (Pointer pointer in pointers)
        {
            if (pointer.PointerId == fingerId)
			{
                return true;
            }
        }

        return false;
    }

    private void RegisterTouch(Touch touch)
    {
        if (IsAlreadyRegistered(touch.fingerId))
        {
            UpdateTouch(touch);
			return; 
        }

        pointers.Add(new Pointer(touch));

        if (Debug.isDebugBuild)
            Debug.Log("Touch Registered");
    }

    private void DeregisterTouch(Touch touch)
    {
        foreach(Pointer pointer in pointers)
        {
			if (pointer.PointerId == touch.fingerId)
			{
				pointersToDispose.Add(pointer);
				// The pointer takes the final touch data so its phase shows the end for one more
				// round.
				pointer.Update(touch);

				if (Debug.isDebugBuild)
					Debug.Log("Touch Deregistered");

				return;
			}
        }
    }

    private void UpdateTouch(Touch touch)
    {
        foreach (Pointer pointer in pointers)
        {
            if (pointer.PointerId == touch.fingerId)
            {
                pointer.Update(touch);
				return;
            }
        }
    }

	public void AddGestureRecognizer(GestureRecognizer recognizer, int priority)
	{
		if(recognizers.Count == 0)
		{
			recognizers.Add(recognizer);
			return;
		}

		// Priorities at or past the end clamp to Count - 1; with three recognizers, a priority of
		// 5 inserts at index 2, ahead of the current last one.
		if(priority >= recognizers.Count)
		{
			priority = recognizers.Count - 1;
		}

		recognizers.Insert(priority, recognizer);
	}

	public void RemoveGestureRecognizer(GestureRecognizer recognizer)
	{
		recognizers.Remove(recognizer);
	}

	public class OnGestureRecognizedEvent : UnityEvent<GestureRecognizer>
	{
	}
}
