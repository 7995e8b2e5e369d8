/*
 * While the pointer is held down on this control, the dimmer exits and the settings window fades
 * out; on release both come back. Both handlers do nothing unless the game object is active.
 */
namespace uk.co.brirodex.pocketuniverse.panels
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// Controls visibility of sliders when settings menu is opened.
    /// </summary>
    public class VisibilitySlider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public void OnPointerUp(PointerEventData eventData)
        {
            var app = Bootstrap.GetInstance();
            if (!app.Game.gameObject.activeSelf)
            {
                return;
            }
            app.Panels.Dimmer.AnimateEnter();

            // Every running tween is finished first, so the new fade starts from a settled alpha
            // and does not compete with an earlier fade.
            DOTween.CompleteAll(true);
            var settingsView = app.Panels.SettingsMenuView.SettingsWindowCanvasGroup;
            // SetUpdate(true) runs the fade on unscaled time, so it still plays while the time
            // scale is zero.
            Tweener t = settingsView.DOFade(1, 0.5f).SetUpdate(true);
            t.Play(); 
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            var app = Bootstrap.GetInstance();
            if (!app.Game.gameObject.activeSelf)
            {
                return;
            }
            app.Panels.Dimmer.AnimateExit();

            DOTween.CompleteAll(true);
            var settingsView = app.Panels.SettingsMenuView.SettingsWindowCanvasGroup;
            Tweener t = settingsView.DOFade(0, 0.5f).SetUpdate(true);
            t.Play();
        }
    }
}
