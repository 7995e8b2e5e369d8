/*
 * Previews star colours for asset creation. It picks an entry from the star colour group that
 * matches ColorArrayType, choosing it by CustomIndex. The entry's first colour is passed to the
 * StarAppearanceController. The button and the spinner both run Refresh.
 */
namespace uk.co.brirodex.pocketuniverse.graphicassetcreator
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using pocketuniverse.game.bodies;
    using pocketuniverse.resources;

    public class GraphicAssetCreatorStarPreview : MonoBehaviour
    {
        public StarAppearanceController AppearanceController;
        public ConstantsContainer Constants;
        public Button RefreshButton;
        public IntegerSpinner IndexSpinner;
        public Type ColorArrayType;

        public int CustomIndex = -1;

        public enum Type
        {
            Yellow,
            RedGiant,
            BlueGiant,
            WhiteDwarf
        }

        void Awake()
        {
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
            if (array == null || array.Colors.Length==0)
            {
                return;
            }
            // Only the first colour of the entry is used; any further colours are ignored.
            AppearanceController.SetColor(array.Colors[0], false);
        }

        private ColorArray GetActiveColorArray()
        {
            ColorArray[] arrayGroup = null;

            switch (this.ColorArrayType)
            {
                case Type.Yellow:
                    arrayGroup = this.Constants.DefaultYellowStarColors;
                    break;

                case Type.RedGiant:
                    arrayGroup = this.Constants.DefaultRedGiantColors;
                    break;

                case Type.BlueGiant:
                    arrayGroup = this.Constants.DefaultBlueGiantColors;
                    break;

                case Type.WhiteDwarf:
                    arrayGroup = this.Constants.DefaultWhiteDwarfColors;
                    break;
            }
            // An empty group returns null, and Refresh then leaves the star unchanged.
            if (arrayGroup.Length == 0)
            {
                return null;
            }
            // A CustomIndex that is in range picks that entry; -1 or any larger value falls back
            // to the last entry.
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
