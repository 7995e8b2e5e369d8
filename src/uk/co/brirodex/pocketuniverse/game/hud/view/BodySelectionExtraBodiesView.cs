/*
 * A grid panel of extra body choices tied to one placeholder BodyOptionView in the main scroller.
 * Setting Selected resets every frame to white, highlights the chosen entry, and copies its
 * picture and lock state onto the placeholder. It also enables the select button only when that
 * entry is unlocked. NextBody then instantiates the selected entry's prefab.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class BodySelectionExtraBodiesView : MonoBehaviour
    {
        public GridLayoutGroup Grid;

        RectTransform gridRect;
        ExtraBodyOptionView selected;

        public ExtraBodyOptionView[] Bodies;

        public BodyOptionView BodyOptionView;

        public ExtraBodyOptionView Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                foreach(ExtraBodyOptionView eb in Bodies)
                {
                    eb.FrameImage.color = Color.white;
                }
                BodyOptionView.Image.texture = selected.BodyImage.texture;
                selected.FrameImage.color = selected.SelectedColor;
                BodyOptionView.LockedOverlay.SetActive(selected.IsLocked);
                Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.SelectButton.interactable = !selected.IsLocked;
            }
        }

        void Start()
        {
            gridRect = Grid.GetComponent<RectTransform>();
            ResizeGridCells();
        }

        public void ResizeGridCells()
        {
            float desiredWidth = 350f;
            // Fits as many cells of about 350 units as the width allows, counting one spacing per
            // cell. For example, width 1100 and spacing 10 give 1110/360 = 3 cells, each 1100/3 -
            // 10 ≈ 356.7 units wide.
            int divisions = (int) ((gridRect.rect.width + Grid.spacing.x) / (desiredWidth + Grid.spacing.x));
            if (divisions < 1)
            {
                divisions = 1;
            }
            float cellSize = (gridRect.rect.width / divisions) - Grid.spacing.x;
            Grid.cellSize = new Vector2(cellSize, cellSize);
        }

        public SimpleBody NextBody()
        {
            return Instantiate(Selected.Prefab).GetComponent<SimpleBody>();
        }
    }
}
