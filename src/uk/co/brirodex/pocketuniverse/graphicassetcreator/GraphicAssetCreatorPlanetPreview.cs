/*
 * Previews planet colours for asset creation. Refresh takes one entry from the ConstantsContainer
 * colour group chosen by ColorArrayType and CustomIndex. It turns that entry into a vertical
 * colour-ramp texture for the surface material and an atmosphere colour for the second material.
 * The refresh button and the index spinner both run Refresh, and the spinner also stores its value
 * as the index first.
 */
namespace uk.co.brirodex.pocketuniverse.graphicassetcreator
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class GraphicAssetCreatorPlanetPreview : MonoBehaviour
    {
        public MeshRenderer Renderer;
        public resources.ConstantsContainer Constants;
        public Button RefreshButton;
        public IntegerSpinner IndexSpinner;
        public Type ColorArrayType;
        private Material surfaceMaterial;
        private Material atmosphereMaterial;
        private Texture2D texture;
        private Color atmosphereColor;

        /// <summary>
        /// Any value outside the group's index range, including -1, selects the group's last entry.
        /// </summary>
        public int CustomIndex = -1;

        public enum Type
        {
            Alien,
            Terra,
            Rocky,
            Desert,
            Tundra,
            Ocean,
            Swamp,
            Moon
        }

        void Awake()
        {
            // The renderer must have at least two materials: the surface at index 0 and the
            // atmosphere at index 1.
            this.surfaceMaterial = Renderer.materials[0];
            this.atmosphereMaterial = Renderer.materials[1];
            // One pixel wide and 128 tall, so only the vertical coordinate carries the ramp. Clamp
            // keeps the ends from wrapping when sampled.
            this.texture = new Texture2D(1, 128);
            this.texture.wrapMode = TextureWrapMode.Clamp;
            this.RefreshButton.onClick.AddListener(Refresh);
            this.IndexSpinner.OnValueChanged.AddListener(value =>
            {
                this.CustomIndex = value;
                this.Refresh();
            });
            this.IndexSpinner.Init();
            this.Refresh();
        }

        public void Refresh()
        {
            this.GenerateColorRampTexture();
            this.surfaceMaterial.SetTexture("_MainTex", this.texture);
            this.atmosphereMaterial.SetColor("_AtmosphereColor", this.atmosphereColor.SetA(0.9f));
        }

        private void GenerateColorRampTexture()
        {
            // With no colour array, the texture and atmosphere colour keep their previous
            // contents, and Refresh still reapplies them.
            ColorArray colorArray = this.GetActiveColorArray();
            if (colorArray == null)
            {
                return;
            }
            CustomOpaqueGradient gradient = null;
            if (this.ColorArrayType != Type.Moon)
            {
                // Non-moon types read four colours, indices 0 to 3, so their entries need at least
                // four. Moon entries need two.
                Color baseColor = colorArray.Colors[0];
                Color secondaryColor = colorArray.Colors[1];
                Color tertiaryColor = colorArray.Colors[2];
                Color brightenedColor = LorriRioUtils.Color.Brighten(secondaryColor, 0.5f);

                GradientColorKey[] keys = new GradientColorKey[]
                {
                    //Ocean color
                    new GradientColorKey(LorriRioUtils.Color.Darken(baseColor, 0.15f), 0f),
                    new GradientColorKey(baseColor, 0.18f),
                    //Beach
                    new GradientColorKey(brightenedColor, 0.2f),
                    new GradientColorKey(secondaryColor, 0.22f),
                    new GradientColorKey(LorriRioUtils.Color.Darken(secondaryColor, 0.5f), 0.35f),
                    //Secondary color
                    new GradientColorKey(LorriRioUtils.Color.Darken(secondaryColor, 0.2f), 0.5f),
                    //Tertiary color
                    new GradientColorKey(tertiaryColor, 0.81f),
                    //Higher elevation
                    new GradientColorKey(Color.white, 0.9f),
                    //Highest elevation
                    new GradientColorKey(Color.white * 0.8f, 0.975f)
                };
                gradient = new CustomOpaqueGradient(keys);

                atmosphereColor = colorArray.Colors[3];
            }
            else
            {
                Color baseColor = colorArray.Colors[0];
                Color secondaryColor = colorArray.Colors[1];
                gradient = new CustomOpaqueGradient(new GradientColorKey[] { new GradientColorKey(baseColor, 0f), new GradientColorKey(secondaryColor, 1f) });

                // Moons get fully transparent white as their atmosphere colour.
                atmosphereColor = new Color(1f, 1f, 1f, 0f);
            }
            for (int y = 0; y < this.texture.height; y++)
            {
                // Row y samples the gradient at y / 128. Row 64 samples 0.5, and the top row
                // samples 127/128, so the gradient is never sampled at exactly 1.
                Color color = gradient.Evaluate(y / (float)this.texture.height);
                for (int x = 0; x < this.texture.width; x++)
                {
                    this.texture.SetPixel(x, y, color);
                }
            }
            // Pushes the pixel changes to the GPU. Without this call the material would keep
            // showing the old ramp.
            this.texture.Apply();
        }

        private ColorArray GetActiveColorArray()
        {

            ColorArray[] arrayGroup = null;

            switch (this.ColorArrayType)
            {
                case Type.Alien:
                    arrayGroup = this.Constants.DefaultAlienColors;
                    break;
                case Type.Desert:
                    arrayGroup = this.Constants.DefaultDesertColors;
                    break;
                case Type.Ocean:
                    arrayGroup = this.Constants.DefaultOceanColors;
                    break;
                case Type.Rocky:
                    arrayGroup = this.Constants.DefaultRockyColors;
                    break;
                case Type.Swamp:
                    arrayGroup = this.Constants.DefaultSwampColors;
                    break;
                case Type.Terra:
                    arrayGroup = this.Constants.DefaultTerraColors;
                    break;
                case Type.Tundra:
                    arrayGroup = this.Constants.DefaultTundraColors;
                    break;
                case Type.Moon:
                    arrayGroup = this.Constants.DefaultMoonColors;
                    break;
            }
            // An empty or unassigned group returns null, and the caller then leaves the preview
            // unchanged.
            if (arrayGroup == null || arrayGroup.Length == 0)
            {
                return null;
            }
            // For a group of 5 entries, an index of 2 selects entry 2, while -1 or 7 selects entry
            // 4.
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
