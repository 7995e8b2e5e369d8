/*
 * Captures the game camera into a texture and then plays a screen flash before opening the share
 * view with that image. TakeScreenshot pauses game time through the physics controller, renders
 * off screen with the grid hidden, then runs two chained fades that update on unscaled time. Only
 * when both fades have finished does it move to the share screen and pass it the captured texture.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Core;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class ScreenshotController : MonoBehaviour
    {
        public int ScreenshotWidth = 1024;

        public void TakeScreenshot()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Game.Physics.SetTimePaused();

            // Height is scaled by the same ratio to keep the screen's aspect: a 2048×1536 screen
            // with width 1024 gives ratio 0.5 and a 1024×768 image.
            float ratio = (float)ScreenshotWidth / Screen.width;
            Texture2D texture = CaptureScreenshot(bootstrap.Game.Camera, ScreenshotWidth, (int)(Screen.height * ratio));

            Sequence flashSequence = DOTween.Sequence();
            // Time.timeScale was just set to 0, so the sequence and each tween are set to ignore
            // the time scale, or the flash would never advance.
            flashSequence.SetUpdate(true);

            bootstrap.Panels.ScreenFlash.gameObject.SetActive(true);
            Tweener fadeTo = bootstrap.Panels.ScreenFlash.DOFade(1, 0.5f);
            fadeTo.SetUpdate(true);
            Tweener fadeFrom = bootstrap.Panels.ScreenFlash.DOFade(0, 1);
            fadeFrom.SetUpdate(true);
            fadeFrom.OnComplete(delegate ()
            {
                bootstrap.Panels.ScreenFlash.gameObject.SetActive(false);
            });

            flashSequence.Append(fadeTo);
            flashSequence.Append(fadeFrom);
            flashSequence.OnComplete(delegate ()
            {
                // The share view opens only after the fade out, so the flash is never drawn over
                // it.
                bootstrap.Panels.ScreenManager.Forward(bootstrap.Panels.ScreenshotShareView.gameObject);
                bootstrap.Panels.ScreenshotShareView.Initialize(texture);
            });
            flashSequence.Play();
        }

        public Texture2D CaptureScreenshot(Camera camera, int width, int height)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            
            // Save state variables
            bool gridActive = bootstrap.Game.Grid.gameObject.activeSelf;
            bool trailsEnabled = bootstrap.Settings.TrailsEnabled;
            bool labelsEnabled = bootstrap.Settings.LabelsEnabled;
            
            // Turn off the grid
            bootstrap.Game.Grid.gameObject.SetActive(false);

            RenderTexture renderTexture = new RenderTexture(width, height, 24);
            camera.targetTexture = renderTexture;
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            // The camera renders into the render texture, which is then made active because
            // ReadPixels copies from RenderTexture.active.
            camera.Render();
            RenderTexture.active = renderTexture;
            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            // The target and active texture are reset before the render texture is destroyed, so
            // the camera draws to the screen again.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(renderTexture);
            
            // Restore state variables
            texture.Apply();
            // The grid goes back to its earlier state rather than being forced on.
            bootstrap.Game.Grid.gameObject.SetActive(gridActive);
            
            return texture;
        }
    }
}
