using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Provides visual transitions between screens.
/// </summary>
public abstract class ScreenManager : MonoBehaviour
{
    /// <summary>
    /// The top of this stack is always the screen currently shown; PushScreen keeps two equal
    /// entries from sitting on top of each other.
    /// </summary>
    [HideInInspector]
    public Stack<GameObject> History;

    public GameObject Backdrop;

    // *A lot of the names here aren't intuitive, but are necessary for creating a clean API*

    /// <summary>
    /// Tween to show the provided screen.
    /// </summary>
    /// <returns>A DOTween sequence.</returns>
    /// <param name="obj">Screen to apply the tween to.</param>
    public abstract Sequence EnterTween(GameObject obj);
    /// <summary>
    /// Tween to hide the provided screen.
    /// </summary>
    /// <returns>A DOTween sequence.</returns>
    /// <param name="obj">Screen to apply the tween to.</param>
    public abstract Sequence ExitTween(GameObject obj);

    /// <summary>
    /// Transitions from one screen to another, where the second screen acts as a natural progression from the former.
    /// Usage: Moving from a menu to an inner menu, or a parent menu to one of its child elements indirectly occupying
    /// the same space, i.e. expanding one of its children.
    /// </summary>
    /// <returns>A DOTween sequence.</returns>
    /// <param name="enter">The screen becoming visible.</param>
    /// <param name="exit">The screen becoming hidden.</param>
    public abstract Sequence ForwardTween(GameObject enter, GameObject exit);

    /// <summary>
    /// Transitions from one screen to another, where the second screen acts as a reduction from the former.
    /// Usage: Moving from an inner menu to its parent menu, or moving from an expanded child to its parent.
    /// </summary>
    /// <returns>A DOTween sequence.</returns>
    /// <param name="enter">The screen becoming visible.</param>
    /// <param name="exit">The screen becoming hidden.</param>
    public abstract Sequence BackTween(GameObject enter, GameObject exit);

    /// <summary>
    /// A tween for a background backdrop appearing between screens.
    /// </summary>
    /// <returns>A DOTween sequence.</returns>
    /// <param name="backdrop">Backdrop.</param>
    public abstract Sequence BackdropEnterTween(GameObject backdrop);

    /// <summary>
    /// A tween for a background backdrop disapperaing between screens.
    /// </summary>
    /// <returns>A DOTween sequence.</returns>
    /// <param name="backdrop">Backdrop.</param>
    public abstract Sequence BackdropExitTween(GameObject backdrop);

    private void Awake()
    {
        // Only creates the stack if nothing assigned one earlier, so history set before Awake
        // survives.
        if (this.History == null)
        this.History = new Stack<GameObject>();
    }

    /// <summary>
    /// Shows a screen. It doesn't matter what's already been seen, basically pushes a new state
    /// onto the stack.
    /// </summary>
    /// <param name="obj">Obj.</param>
    public virtual void Enter(GameObject obj)
    {
        // PushScreen returns false when obj is already on top, so re-entering the current screen
        // plays no tweens.
        if (PushScreen(obj))
        {
            // Just because we're entering a new state doesn't mean
            // we've finished transitioning out of the current one (for example
            // moving from the splash screen to the main menu)
            DOTween.CompleteAll(true);

            // Backdrop tween is started before the screen tween so the backdrop shows behind the
            // entering screen.
            Sequence seq;
            seq = BackdropEnterTween(Backdrop);
            seq.Play();
            seq = EnterTween(obj);
            seq.Play();
        }
    }

    /// <summary>
    /// Hides the front-most screen.
    /// </summary>
    public virtual void Exit()
    {
        if (History.Count == 0)
            return;

        // Exit pops the top and then empties the whole history, so after Exit no screen is tracked
        // at all.
        var rem = History.Pop();
        ClearHistory();

        // Just because we're entering a new state doesn't mean
        // we've finished transitioning out of the current one (for example
        // moving from the splash screen to the main menu)
        DOTween.CompleteAll(true);

        Sequence seq;
        seq = BackdropExitTween(Backdrop);
        seq.Play();
        seq = ExitTween(rem);
        seq.Play();
    }

    /// <summary>
    /// Hides the front-most screen and shows a new one.
    /// Pushes a new state onto the stack and animates between the former and latter states.
    /// </summary>
    /// <param name="obj">Obj.</param>
    public void Forward(GameObject obj)
    {
        // With no current screen there is nothing to animate away from, so this falls back to
        // Enter.
        if (History.Count == 0)
        {
            Enter(obj);
            return;
        }

        // At this point the history contains at least one element
        // because of the above return statement.

        // Validate that we can push the screen, i.e. we're not already on that screen
        var current = History.Peek();
        // Nothing is pushed or animated when obj is already the top screen.
        if (PushScreen(obj))
        {
            // Any tween still running is finished first so the forward tween starts from settled
            // positions.
            DOTween.CompleteAll(true);

            // Just because we're entering a new state doesn't mean
            // we've finished transitioning out of the current one
            Sequence seq = ForwardTween(obj, current);
            seq.Play();
        }
    }

    /// <summary>
    /// Hides the front-most screen and shows the next visible screen on the stack.
    /// </summary>
    public void Back()
    {
        // Needs at least two entries so there is a screen left to return to; with one entry Back
        // behaves like Exit.
        if (History.Count > 1)
        {
            var rem = History.Pop();
            // After the pop, the new top is the screen being returned to.
            var obj = History.Peek();

            // Just because we're entering a new state doesn't mean
            // we've finished transitioning out of the current one
            DOTween.CompleteAll(true);

            Sequence seq = BackTween(obj, rem);
            seq.Play();
            return;
        }

        Exit();
    }

    /// <summary>
    /// Also creates the stack if it is null, so this is usable before Awake has run.
    /// </summary>
    public void ClearHistory()
    {
        if (History == null)
        History = new Stack<GameObject>();
        while (History.Count > 0)
        {
            History.Pop();
        }
    }

    private bool PushScreen(GameObject obj)
    {
        if (History.Count == 0)
        {
            // An empty history always accepts the screen.
            History.Push(obj);
            return true;
        }

        // True only when obj differs from the current top screen.
        var flag = History.Peek() != obj;
        if (flag)
            History.Push(obj);

        return flag;
    }
}
