/*
 * Shows a screenshot in a preview window sized to the image's aspect ratio, with buttons to share
 * it or close the window. Initialize must be given the texture before the share button is used.
 * Cancelling destroys that texture, goes back one screen and restores the saved physics time
 * speed.
 */
using uk.co.brirodex.pocketuniverse.game;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.panels.view
{
    public class ScreenshotShareView : MonoBehaviour
    {
        public RectTransform Window;
        public RawImage PreviewImage;
        public Button ShareButton;
        public Button CancelButtton;

        private Texture2D screenshot;

        #region Monobehaviour
        private void Awake()
        {
            this.ShareButton.onClick.AddListener(() =>
            {
                SocialSharer.Share("My Pocket Universe", "http://www.sandbox-game.example", this.screenshot);
            });
            this.CancelButtton.onClick.AddListener(CloseAndDestroyScreenshot);
        }
        #endregion

        #region Public-Methods
        public void Initialize(Texture2D screenshot)
        {
            this.screenshot = screenshot;
            this.PreviewImage.texture = screenshot;
            ResizeWindow();
        }
        #endregion

        #region Private-Methods
        private void CloseAndDestroyScreenshot()
        {
            // The screenshot texture is freed before the screen closes.
            Destroy(this.screenshot);
            Bootstrap.GetInstance().Panels.ScreenManager.Back();
            Bootstrap.GetInstance().Game.Physics.ResumeSavedTimeSpeed();
        }
        #endregion

        #region sizing
        private void ResizeWindow()
        {
            // The float cast avoids integer division. The width follows the window's current
            // height: a 1920x1080 shot gives an aspect of about 1.778, so a window 600 tall
            // becomes about 1067 wide, set as offsets of ±533.
            float aspect = this.screenshot.width / (float)this.screenshot.height;

            float width = Window.rect.height * aspect;
            Window.offsetMax = new Vector2(width *0.5f, Window.offsetMax.y);
            Window.offsetMin = new Vector2(-width * 0.5f, Window.offsetMin.y);
        }
        #endregion
    }
}
