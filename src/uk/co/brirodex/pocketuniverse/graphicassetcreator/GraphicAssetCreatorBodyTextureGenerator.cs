/*
 * Lets a refresh button or an index spinner pick one of the BodyTextureSettings components on the
 * container's direct children. It generates that component's texture, saves it as a PNG through
 * the controller, and shows it in the preview renderer's _SecondaryTex slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.graphicassetcreator {
    public class GraphicAssetCreatorBodyTextureGenerator : MonoBehaviour {

        public GraphicAssetCreatorController Controller;
	
        public Transform TextureSettingsContainer;
        private List<BodyTextureSettings> textureSettings;
        public int Index = 0;

        public Button RefreshButton;

        public IntegerSpinner IndexSpinner;

        public InputField NameInputField;
        public MeshRenderer renderer;

        private void Awake() {
            RefreshButton.onClick.AddListener( Generate );

            IndexSpinner.OnValueChanged.AddListener( delegate( int value ) { 
                Index = value;
                Generate();
            } );
            IndexSpinner.Init();

            textureSettings = new List<BodyTextureSettings>();
            foreach( Transform t in TextureSettingsContainer ) {
                BodyTextureSettings settings = t.GetComponent<BodyTextureSettings>();
                if( settings != null ) {
                    textureSettings.Add( settings );
                }
            }
        }

        public void Generate() {
        
            // Index wraps by the count, so Index 5 with three settings picks 2. At least one
            // settings child must exist, otherwise the modulo throws.
            int index = Index % textureSettings.Count;
            Texture2D texture = textureSettings[index].Generate(); ;

            Controller.SaveTexture( texture, NameInputField.text + " SecondaryTex" );
            renderer.material.SetTexture("_SecondaryTex", texture );
        }
    }
}
