/*
 * Converts a cylindrically mapped height map shown in a RawImage into a cube-mapped texture for
 * asset creation. The convert button runs the gas-giant conversion. It shows the result, saves it
 * through the controller and sets it as the gas giant material's _SecondaryTex.
 */
namespace uk.co.brirodex.pocketuniverse.graphicassetcreator
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GraphicAssetTextureConverter : MonoBehaviour
    {
        public GraphicAssetCreatorController Controller;
        public CylindricalToCubeMapper Mapper;
        public Button CylindricalToCubeConvertButton;
        public Material PlanetMaterial;
        public Material GasGiantMaterial;
        public InputField NameInputField;
        public RawImage OriginalHeightMap;
        public RawImage ResultSecondaryTexture;


        void Awake()
        {
            UnityEngine.Events.UnityAction buttonAction = () =>
            {
                Texture2D conversionResult = CylindricalToCubeMapper.ConvertTexture(this.OriginalHeightMap.texture as Texture2D);
                this.ResultSecondaryTexture.texture = conversionResult;
                Controller.SaveTexture(conversionResult, NameInputField.text + " SecondaryTex");
                this.PlanetMaterial.SetTexture("_SecondaryTex", conversionResult);

            };
            UnityEngine.Events.UnityAction buttonActionGas = () =>
            {
                // The source is cast with as, so a RawImage texture that is not a Texture2D is
                // passed on as null.
                Texture2D conversionResult = CylindricalToCubeMapper.ConvertTextureGasGiant(this.OriginalHeightMap.texture as Texture2D);
                this.ResultSecondaryTexture.texture = conversionResult;
                // The file name is read from the input field when the button is clicked, with "
                // SecondaryTex" appended. An empty field gives just that suffix.
                Controller.SaveTexture(conversionResult, NameInputField.text + " SecondaryTex");
                this.GasGiantMaterial.SetTexture("_SecondaryTex", conversionResult);
            };
            this.CylindricalToCubeConvertButton.onClick.AddListener(buttonActionGas);
        }
    }
}
