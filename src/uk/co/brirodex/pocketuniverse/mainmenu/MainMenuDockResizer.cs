/*
 * Once at Start, sets this rect's bottom and top offsets to half of the parent's width minus its
 * height. With stretched anchors, a 1920 by 1080 parent gives r = 420 and a height of 1920.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.mainmenu
{
    /**
     * This class resizes the planet dock to fit the screen.
     */
    public class MainMenuDockResizer : MonoBehaviour
    {
        void Start()
        {
            RectTransform rect = GetComponent<RectTransform>();
            RectTransform parentRect = rect.parent as RectTransform;
            float parentHeight = parentRect.rect.height;
            float parentWidth = parentRect.rect.width;
            float r = parentWidth - parentHeight;
            r = r * 0.5f;
            rect.offsetMin = new Vector2(rect.offsetMin.x, -r);
            rect.offsetMax = new Vector2(rect.offsetMax.x, r);
        }
    }
}
