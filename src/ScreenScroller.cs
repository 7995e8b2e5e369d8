using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coordinates screen transitions with a cyclic emphasis on one screen at a time.
/// </summary>
public class ScreenScroller : MonoBehaviour
{
    /// <summary>
    /// Order here defines forward and back; the current screen is looked up by position in this
    /// list.
    /// </summary>
    private List<GameObject> screens;
    private ScreenManager manager;

    /// <summary>
    /// Returns a cached attached ScreenManager, or gets the component if this reference is lost for some reason.
    /// </summary>
    /// <value>The screen manager.</value>
    public ScreenManager ScreenManager
    {
        get
        {
            if (manager == null)
                manager = GetComponent<ScreenManager>();
            return manager;
        }
    }

    /// <summary>
    /// Returns the managed list of screens, ordered in the sequence they are to be visited.
    /// </summary>
    /// <value>The screens.</value>
    public List<GameObject> Screens
    {
        get { return screens; }
    }

    /// <summary>
    /// Initialize the specified list of screens in order of being visited.
    /// </summary>
    /// <param name="screens">Screens.</param>
    public void Init(List<GameObject> screens)
    {
        // Resets history so the first listed screen becomes the only, current entry; screens must
        // hold at least one item or indexing [0] throws.
        this.ScreenManager.ClearHistory();
        this.screens = screens;
        // Pushed directly, without Enter, so no tweens play for the first screen.
        this.ScreenManager.History.Push(screens[0]);
        screens [0].SetActive (true);
    }

    /// <summary>
    /// Returns the current screen that's being emphasized.
    /// </summary>
    /// <returns>The selected screen.</returns>
    public GameObject GetSelectedScreen()
    {
        if (this.ScreenManager.History.Count == 0)
            return null;

        return this.ScreenManager.History.Peek();
    }

    private int GetCurrentIndex()
    {
        if (this.ScreenManager.History.Count == 0)
            return -1;

        var screen = this.ScreenManager.History.Peek();
        // Returns -1 when the top screen is not in the list.
        return screens.IndexOf(screen);
    }

    /// <summary>
    /// Transitions from the current screen to the next one in the list.
    /// </summary>
    public void Forward()
    {
        int index = GetCurrentIndex();
        if (index == -1)
            return;

        // Stops at the last screen; there is no wrap-around to the first.
        if (index + 1 >= screens.Count)
            return;

        this.ScreenManager.Forward(screens[index+1]);
    }

    /// <summary>
    /// Transitions from the current screen to the previous one in the list.
    /// </summary>
    public void Back()
    {
        int index = GetCurrentIndex();
        if (index == -1)
            return;

        // Goes back through the manager history, not to index - 1, so the result is whatever
        // screen was shown before.
        this.ScreenManager.Back();
    }

    /// <summary>
    /// Returns whether or not Back() can be invoked.
    /// </summary>
    /// <returns><c>true</c>, if back was possible, <c>false</c> otherwise.</returns>
    public bool CanGoBack()
    {
        int index = GetCurrentIndex();
        // Based on list position, so the first listed screen reports false even if history holds
        // more.
        return index > 0;
    }

    /// <summary>
    /// Returns whether or not Forward() can be invoked.
    /// </summary>
    /// <returns><c>true</c>, if forward was possible, <c>false</c> otherwise.</returns>
    public bool CanGoForward()
    {
        int index = GetCurrentIndex();
        // True when a current screen is in the list and it is not the last one.
        return index > -1 && index < screens.Count-1;
    }

    public void RemoveScreen(GameObject screen)
    {
        int currentIndex = GetCurrentIndex();
        if (currentIndex < 0 || !screens.Remove(screen))
            return;

        // Only when the current screen itself was removed does another take its place.
        if (screens.Contains(GetSelectedScreen()))
            return;

        int nextIndex = currentIndex;
        // When the last item was removed, the previous item becomes the one shown.
        if (nextIndex >= screens.Count)
            nextIndex = currentIndex - 1;

        // No screen is activated when the list is now empty.
        if (nextIndex >= 0)
            screens[nextIndex].SetActive(true);
    }
}
