/*
 * Previews ring colours for asset creation. It takes one entry from the ring colour group, chosen
 * by CustomIndex, and writes its two colours to _Color and _AltColor on every renderer's material.
 * The button and the spinner both run Refresh.
 */
namespace uk.co.brirodex.pocketuniverse.graphicassetcreator
{
    using UnityEngine;
    using UnityEngine.UI;
	using pocketuniverse.resources;

    public class GraphicAssetCreatorRingPreview : MonoBehaviour
    {
        public MeshRenderer[] Renderers;
        public ConstantsContainer Constants;
        public Button RefreshButton;
        public IntegerSpinner IndexSpinner;
        private Material[] materials;

        public int CustomIndex = -1;

        void Awake()
        {
            // The materials are collected once in Awake. Renderers added to the array later are
            // not updated by Refresh.
            materials = new Material[Renderers.Length];
            for (int i = 0; i < Renderers.Length; i++)
            {
                materials[i] = Renderers[i].material;
            }
            RefreshButton.onClick.AddListener(Refresh);
            IndexSpinner.OnValueChanged.AddListener(value =>
            {
                CustomIndex = value;
                Refresh();
            });
            IndexSpinner.Init();
            Refresh();
        }

        public void Refresh()
        {
            ColorArray array = GetActiveColorArray();
            // Only entries with exactly two colours are applied; any other entry leaves every
            // material unchanged.
            if (array == null || array.Colors.Length!=2)
            {
                return;
            }
            foreach (Material material in materials)
            {
                material.SetColor("_Color", array.Colors[0]);
                material.SetColor("_AltColor", array.Colors[1]);
            }
        }

        private ColorArray GetActiveColorArray()
        {
            ColorArray[] arrayGroup = this.Constants.DefaultRingColors;
            if (arrayGroup == null || arrayGroup.Length == 0)
            {
                return null;
            }
            // The last entry is used when CustomIndex is -1 or past the end. With 3 entries, an
            // index of 5 selects entry 2.
            if (this.CustomIndex > -1 && this.CustomIndex < arrayGroup.Length)
            {
                return arrayGroup[this.CustomIndex];
            }
            else
            {
                return arrayGroup[arrayGroup.Length - 1];
            }
        }
    }
}
