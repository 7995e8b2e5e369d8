using UnityEngine;

/*
 * One finger on the screen, tracked from the frame it touches down until it lifts.
 * PointerInputHandler creates it from the touch and updates it with that finger's touch every frame.
 */

public class Pointer
{
    public Pointer(Touch touch)
    {
        PointerId = touch.fingerId;
        DownPosition = touch.position;
        CurrentPosition = touch.position;
        PreviousPosition = touch.position;
        Phase = touch.phase;
        TapCount = touch.tapCount;
        Age = 0f;
    }

    public int PointerId { get; private set; }

    public TouchPhase Phase { get; private set; }

    public Vector2 CurrentPosition { get; private set; }

    public Vector2 PreviousPosition { get; private set; }

    public Vector2 DownPosition { get; private set; }

    public int TapCount { get; private set; }

    /// <summary>
    /// Seconds (unscaled) since the finger touched down.
    /// </summary>
    public float Age { get; private set; }

    /// <summary>
    /// Movement since the previous update.
    /// </summary>
    public Vector2 DeltaPosition
    {
        get { return CurrentPosition - PreviousPosition; }
    }

    /// <summary>
    /// Movement since the finger touched down.
    /// </summary>
    public Vector2 TotalDeltaPosition
    {
        get { return CurrentPosition - DownPosition; }
    }

    public void Update(Touch touch)
    {
        PreviousPosition = CurrentPosition;
        CurrentPosition = touch.position;
        Phase = touch.phase;
        TapCount = touch.tapCount;
        Age += Time.unscaledDeltaTime;
    }
}
