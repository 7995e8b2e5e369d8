/*
 * Renders the capture camera into an off-screen target at the size typed into the UI and writes
 * the result as a PNG into a Graphic Assets folder, which Awake creates if missing. The alpha
 * switch chooses between clearing only depth and clearing to the skybox. SaveTexture is also
 * called by the body texture generator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.graphicassetcreator {
    public class GraphicAssetCreatorController : MonoBehaviour {
        public Camera Camera;
        public Button CaptureButton;
        public InputField NameInputField, WidthInputField, HeightInputField;
        public Switch AlphaSwitch;

        private void Awake() {
            if( !UnifiedIO.Directory.Exists( "Graphic Assets" ) )
                UnifiedIO.Directory.Create( "Graphic Assets" );
            CaptureButton.onClick.AddListener( CaptureScreen );
            AlphaSwitch.OnSwitch.AddListener( delegate( bool isOn ) {
                if( isOn ) {
                    Camera.clearFlags = CameraClearFlags.Depth;
                }
                else {
                    Camera.clearFlags = CameraClearFlags.Skybox;
                }
            } );
            AlphaSwitch.SetIsOnImmediately( false );
        }

        public void CaptureScreen() {
            int width = 0, height = 0;
            bool success = int.TryParse( WidthInputField.text, out width );
            // Height is parsed only if width parsed. Both values plus a non-empty name are needed;
            // otherwise the capture is skipped and a log line is written.
            success = success && int.TryParse( HeightInputField.text, out height );
            if( success && NameInputField.text.Length > 0 ) {
                Texture2D texture = CaptureScreenshot( Camera, width, height );
                SaveTexture( texture, NameInputField.text );
            }
            else {
                Debug.Log( "Saving Screenshot Failed" );
            }
        }

        public Texture2D CaptureScreenshot( Camera camera, int width, int height ) {
            RenderTexture renderTex = new RenderTexture( width, height, 32 );
            camera.targetTexture = renderTex;
            Texture2D screenShot = new Texture2D( width, height, TextureFormat.ARGB32, false );
            camera.Render();
            // ReadPixels copies from RenderTexture.active, so the target has to be made active
            // before the read.
            RenderTexture.active = renderTex;
            screenShot.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );
            for( int y = 0; y < screenShot.height; y++ ) {
                for( int x = 0; x < screenShot.width; x++ ) {
                    Color c = screenShot.GetPixel( x, y );
                    // Pixels left fully transparent get an alpha equal to their mean RGB, so (0.3,
                    // 0.6, 0.9, 0) gets alpha 0.6. Pure black stays at 0, and pixels with any
                    // alpha are left as they are.
                    if( c.a > 0 ) {
                        continue;
                    }
                    float alpha = c.r > 0 || c.g > 0 || c.b > 0 ? (c.r + c.g + c.b)/3 : 0;
                    Color replacement = new Color( c.r, c.g, c.b, alpha );
                    screenShot.SetPixel( x, y, replacement );
                }
            }
            // The camera and the active target are reset before the render texture is destroyed,
            // so neither keeps pointing at it.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy( renderTex );
            screenShot.Apply();
            return screenShot;
        }

        public void SaveTexture( Texture2D texture, string name ) {
            byte[] bytes = texture.EncodeToPNG();
            UnifiedIO.File.WriteBytes( "Graphic Assets/" + name + ".png", bytes );
        }
    }
}
