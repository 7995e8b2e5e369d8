using UnityEngine;

/// <summary>
/// Handles game object interaction delegation. Allows for touch-aware component registration 
/// that can observe the following interactions: Double Tap, Long Press.
/// </summary>
public abstract class GameObjectInteractionHandler : MonoBehaviour
{
    /// <summary>
    /// Static, so setting this to false suspends tap and long-press handling on every handler at
    /// once.
    /// </summary>
    public static bool Enabled = true;
    
    /// <summary>
    /// Defines the amount of time that the child class will allow to pass before invoking
    /// a long-press action.
    /// </summary>
    private float longPressTimeRemaining = 0f;
    
    /// <summary>
    /// Defines the amount of time that the child class will allow to pass before invoking
    /// a double-tap action.
    /// </summary>
    private float doubleTapTimeRemaining = 0f;
    
    /// <summary>
    /// Holds true if the child class is currently observing for a long-press input.
    /// </summary>
    private bool longPressActive = false;
    
    /// <summary>
    /// Holds the tap count -- the amount of times that the child class' game object
    /// has been clicked within a set timeframe.
    /// </summary>
    private int tapCount = 0;

    /// <summary>
    /// To be overriden by the child class. Will be invoked when the child class has observed
    /// that its corresponding game object has been pressed for an amount of time defined
    /// as a "long press".
    /// </summary>
    public abstract void OnLongPress();

    /// <summary>
    /// To be overriden by the child class. Will be invoked when the child class has observed
    /// that its corresponding game object has been clicked twice in quick succession.
    /// </summary>
    public abstract void OnDoubleTap();

    /// <summary>
    /// OnMouseDown needs a Collider on this object. Each press restarts both timers, and the
    /// double-tap window is measured from the latest press down.
    /// </summary>
    private void OnMouseDown()
    {
        if (!Enabled)
            return;
        
        // Setup a long press listener that will fire within 1 second
        longPressTimeRemaining = 1f;
        
        // Setup a double tap listener that will fire within 500 milliseconds
        doubleTapTimeRemaining = 0.5f;
        
        // Indicate to the GameObjectInteractionHandler that we are observing for a click input
        longPressActive = true;
    }

    /// <summary>
    /// Counts a tap only when the release happens over the same object that was pressed.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (!Enabled)
            return;
        
        // Indicate to the GameObjectInteractionhandler that we have detected a tap input
        tapCount++;
    }

    /// <summary>
    /// Timers use unscaled time so gestures still register while Time.timeScale is 0.
    /// </summary>
    private void Update()
    {
        if (!Enabled)
            return;
        
        // Check whether a long press is currently active
        if (longPressActive)
        {
            // Is the mouse/input still down on the game object?
            if (Input.GetMouseButton(0))
            {
                // Count down to trigger the long press status
                longPressTimeRemaining -= Time.unscaledDeltaTime;

                // If the timer hits 0, it means that a long press has been detected.
                if (longPressTimeRemaining < 0.0f)
                {
                    // Report to GameObjectInteractionHandler as a long press event
                    LongPress();
                }
            }
        }

        // Is the mouse/input released?
        if (Input.GetMouseButtonUp(0))
        {
            // Release the longpress status, we are done processing the long-press status.
            if (longPressActive)
                ResetLongPress();
        }

        // Is a tap still active?
        if (tapCount == 1)
        {
            // Count down; expires if a second tap doesn't occur within the double-tap threshold
            doubleTapTimeRemaining -= Time.unscaledDeltaTime;
        }

        // Has a double tap been detected?
        if (tapCount >= 2 && doubleTapTimeRemaining > 0.0f)
        {
            // Report to GameObjectInteractionHandler as a double-tap event
            DoubleTap();
        }

        // Did the double tap expire?
        if (doubleTapTimeRemaining < 0.0f)
        {
            // Release the double tap status of the gameObject, we are done processing the 
            // double-tap status.
            ResetDoubleTap();
        }
    }

    /// <summary>
    /// Resets the state of long press to inactive.
    /// </summary>
    void ResetLongPress()
    {
        longPressTimeRemaining = 0.0f;
        longPressActive = false;
    }

    /// <summary>
    /// Resets the state of the double tap to inactive.
    /// </summary>
    void ResetDoubleTap()
    {
        doubleTapTimeRemaining = 0.0f;
        tapCount = 0;
    }
    
    /// <summary>
    /// Handles a long-press event. It resets both long-press and double-tap listeners on the
    /// corresponding game object.
    /// </summary>
    void LongPress()
    {
        ResetLongPress();
        ResetDoubleTap();

        OnLongPress();
    }

    /// <summary>
    /// Handles a double-tap event. It resets both long-press and double-tap listeners on the
    /// corresponding game object.
    /// </summary>
    void DoubleTap()
    {
        ResetLongPress();
        ResetDoubleTap();

        OnDoubleTap();
    }
}
