/*
 * Shows the HUD, turns game input on, sets grid visibility from settings and unpauses physics,
 * then sets the HUD's body-select image to match what the body selection view currently has
 * active.
 */
using uk.co.brirodex.pocketuniverse.game.hud.view;
using UnityEngine;
using uk.co.brirodex.pocketuniverse;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class PlayState : State
    {
        public override void OnStateEnter()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Game.HeadsUpDisplay.gameObject.SetActive(true);
            bootstrap.Input.Active = true;
            bootstrap.Game.Grid.gameObject.SetActive(bootstrap.Settings.GridEnabled);
            bootstrap.Game.Physics.IsTimePaused = false;
            var bodySelect = bootstrap.Game.HeadsUpDisplay.BodySelectionView;
            // OurSolarSystem takes the image of the selected entry in ExtraBodiesView, Christmas
            // takes it from ExtraSpecialBodiesView, and any other value uses the first render
            // texture from CameraManager.
            if(bodySelect.ActiveExtraBodyView == ExtraBodyViewType.OurSolarSystem)
            {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectImage.texture = bodySelect.ExtraBodiesView.Selected.BodyImage.texture;
            }
            else if(bodySelect.ActiveExtraBodyView == ExtraBodyViewType.Christmas)
            {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectImage.texture = bodySelect.ExtraSpecialBodiesView.Selected.BodyImage.texture;
            }
            else
            {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectImage.texture = bodySelect.CameraManager.RenderTextures[0];
            }
        }

        public override void OnStateExit()
        {

        }
    }
}
