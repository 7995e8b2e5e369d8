/*
 * Previews a gas giant by building a random vertical color ramp from a palette and putting it on
 * the renderer's first material; the palette's first color tints the atmosphere on the second
 * material. Awake caches both materials, creates the 1x128 ramp texture, and wires the refresh
 * button and index spinner, both of which regenerate the ramp. The spinner's value picks the
 * palette, and out-of-range values fall back to the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse .resources;

namespace uk.co.brirodex.pocketuniverse.graphicassetcreator {
    public class GraphicAssetCreatorGasGiantPreview : MonoBehaviour {

        public MeshRenderer Renderer;
        public ConstantsContainer Constants;

        public Button RefreshButton;
        public IntegerSpinner IndexSpinner;

        public int CustomIndex = -1;

        private Material surfaceMaterial;
        private Material atmosphereMaterial;

        private Texture2D texture;

        private Color atmosphereColor;

        private void Awake() {
            surfaceMaterial = Renderer.materials[0];
            atmosphereMaterial = Renderer.materials[1];

            texture = new Texture2D( 1, 128 );
            texture.wrapMode = TextureWrapMode.Clamp;

            RefreshButton.onClick.AddListener( Refresh );

            IndexSpinner.OnValueChanged.AddListener( delegate( int value ) { 
                CustomIndex = value;
                Refresh();
            } );
            IndexSpinner.Init();

            Refresh();
        }

        public void Refresh() {
            GenerateColorRampTexture();
            surfaceMaterial.SetTexture( "_MainTex", texture );
            // With no palette, the ramp and the atmosphere color keep their previous values; alpha
            // is forced to 0.9 either way.
            atmosphereMaterial.SetColor( "_AtmosphereColor", atmosphereColor.SetA( 0.9f ) );
        }

        private void GenerateColorRampTexture() {

            ColorArray pallette = GetActiveColorArray();
            if( pallette == null ) {
                return;
            }

            int numStops = 30;
            var gradient = new CustomOpaqueGradient( new GradientColorKey[0] );

            for( int i = 0; i < numStops; i++ ) {
                float position = i/( numStops - 1f );
                // Cubic spacing packs the 30 keys toward the middle: position 0 gives keyTime
                // 0.125, 0.5 gives 0.5, and 1 gives 0.875.
                float keyTime = ( 6 * Mathf.Pow( position - 0.5f, 3 ) + ( position - 0.5f ) ) * 0.3f + 0.5f;
                Color next = pallette.Colors.Random();
                if( Random.Range( 0f, 1f ) > 0.5f ) {
                    next = LorriRioUtils.Color.Brighten( next, Random.Range( 0, 0.8f ) );
                }
                else {
                    next = LorriRioUtils.Color.Darken( next, Random.Range( 0, 0.8f ) );
                }
                gradient.AddColorKey( new GradientColorKey( next, keyTime ) );
            }
            atmosphereColor = pallette.Colors[0];
            for( int i = 0; i < texture.height; i++ ) {
                Color col = gradient.Evaluate( ( (float)i / texture.height ) );
                for( int j = 0; j < texture.width; j++ ) {
                    texture.SetPixel( j, i, col );
                }
            }

            texture.Apply();
        }

        /// <summary>
        /// With five palettes, CustomIndex 2 picks index 2, while -1 or 7 both fall back to index
        /// 4; an empty list returns null.
        /// </summary>
        private ColorArray GetActiveColorArray() {
            ColorArray[] palletes = Constants.DefaultGasGiantColors;
            if( palletes.Length == 0 ) {
                return null;
            }
            if( CustomIndex > -1 && CustomIndex < palletes.Length ) {
                return palletes[CustomIndex];
            }
            return palletes[palletes.Length - 1];
        }
    }
}
