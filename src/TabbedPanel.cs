using UnityEngine;
using UnityEngine.UI;

public abstract class TabbedPanel : MonoBehaviour {
    /// <summary>
    /// An ordered collection of tabs.
    /// </summary>
    public Button[] Tabs;

    /// <summary>
    /// An ordered collection of panels.
    /// Needs to relate 1:1 with the Tabs.
    /// </summary>
    public RectTransform[] Panels;

    /// <summary>
    /// The index for the initially active panel.
    /// </summary>
    public int ActiveIndex = 0;

    /// <summary>
    /// Only tabs with a matching panel get listeners when the arrays differ in length.
    /// </summary>
    void Start()
    {
        // Register the onClick callbacks
        for (var i = 0; i < Mathf.Min(Tabs.Length, Panels.Length); i++)
        {
            // Copied per iteration so each listener captures its own index, not the final loop
            // value.
            var index = i;
            Tabs[i].onClick.AddListener(() => { ShowPanel(index); });
        }
        
        // ActiveIndex must be a valid index into both Tabs and Panels.
        ShowPanel(ActiveIndex);
    }

    #region Helpers

    /// <summary>
    /// Hide all Panels, show the panel at the given index and color-in its tab.
    /// </summary>
    /// <param name="index">Index of the tab and panel.</param>
    public void ShowPanel(int index)
    {
        // Everything is reset first so exactly one panel and tab end up active.
        HideAllPanels();
        Panels[index].gameObject.SetActive(true);
        OnTabActivate(Tabs[index]);
        ActiveIndex = index;
    }

    /// <summary>
    /// Hide all panels and revert button modifications.
    /// </summary>
    public void HideAllPanels()
    {
        foreach (var panel in Panels)
            panel.gameObject.SetActive(false);
        foreach (var button in Tabs)
            OnTabDeactivate(button);
    }
    #endregion

    #region Overrides

    public abstract void OnTabActivate(Button tab);
    public abstract void OnTabDeactivate(Button tab);
    #endregion
}
