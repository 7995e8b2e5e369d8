using System.Collections.Generic;

/*
 * Base of every gesture recognizer. PointerInputHandler feeds it the current pointers each frame
 * and asks IsActive() whether the gesture was recognized.
 */

public abstract class GestureRecognizer
{
    /// <summary>
    /// Set by the subclass's Update while its gesture is recognized.
    /// </summary>
    protected bool active;

    public GestureType Type { get; set; }

    public abstract void Update(List<Pointer> pointers);

    public bool IsActive()
    {
        return active;
    }
}
