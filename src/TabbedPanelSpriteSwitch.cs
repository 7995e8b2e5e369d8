using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements the abstract base class TabbedPanel.
/// Changes the alpha-value of a button's background image.
/// Changes the color of text under a button.
/// </summary>
public class TabbedPanelSpriteSwitch : TabbedPanel {
    public Color ActiveTextColor;
    public Color InactiveTextColor;
    public Sprite ActiveSprite;
    public Sprite InactiveSprite;
    
    #region TabbedPanel implementations

    public override void OnTabActivate(Button tab)
    {
        var image = tab.gameObject.GetComponent<Image>();
        if (image != null)
        {
            // White keeps the sprite at full opacity; inactive tabs use half alpha instead.
            image.color = UnityEngine.Color.white;
            image.sprite = ActiveSprite;// change the background alpha
        }
        var text = tab.gameObject.GetComponentInChildren<Text>();
        if (text != null)
            text.color = ActiveTextColor;// change the text color
    }

    public override void OnTabDeactivate(Button tab)
    {
        var image = tab.gameObject.GetComponent<Image>();
        if (image != null)
        {
            // Half alpha dims inactive tabs.
            image.color = new UnityEngine.Color(1, 1, 1, 0.5f);
            image.sprite = InactiveSprite;//Change the background alpha
        }

        var text = tab.gameObject.GetComponentInChildren<Text>();
        if (text != null)
            text.color = InactiveTextColor;// change the text color
    }
    #endregion
}
