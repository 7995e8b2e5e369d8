/*
 * One entry in the body-selection scroller. It holds the prefab it stands for, or none for an
 * extra-body placeholder, and shows a locked overlay plus temperature and water bars.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class BodyOptionView : MonoBehaviour
    {
        public ScrollSnap ScrollRect;

        public resources.prefabs.bodies.SimpleBodyPrefab Prefab;

        public UnityEngine.UI.RawImage Image;

        public GameObject LockedOverlay;

        public PropertyBarView TemperaturePropertyBar;
        public PropertyBarView WaterPropertyBar;
        public GameObject PropertyBarContainer;
        public ExtraBodyViewType Type;

        public void ScrollToThis()
        {
            // Does nothing when this entry is already the scroller's selected object.
            if (ScrollRect.GetSelectedObject() == gameObject)
            {
                return;
            }
            ScrollRect.ScrollTo(gameObject, 0.5f);
        }

        public void SetLocked(bool locked)
        {
            LockedOverlay.gameObject.SetActive(locked);
        }

        public void SetProperties(float temperature, float water)
        {
            TemperaturePropertyBar.SetFillAmount(temperature);
            WaterPropertyBar.SetFillAmount(water);

            // A negative value means there is no such property, while zero still shows an empty
            // bar. For example, SetProperties(-1, 0.3) hides the temperature bar but keeps the
            // container for the water bar.
            TemperaturePropertyBar.gameObject.SetActive(temperature >= 0);
            WaterPropertyBar.gameObject.SetActive(water >= 0);
            PropertyBarContainer.SetActive(temperature >= 0 || water >= 0);
        }
    }
}
