/*
 * Brings the settings panel forward while this state is active and steps the screen manager back
 * on exit, in the same way whether it was entered from the main menu or the pause menu.
 */
using uk.co.brirodex.pocketuniverse.panels;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class SettingsMenuState : State
    {
        public override void OnStateEnter()
        {
            PanelsController panelsController = Bootstrap.GetInstance().Panels;
            panelsController.ScreenManager.Forward(panelsController.SettingsMenuView.gameObject);
        }

        public override void OnStateExit()
        {
            PanelsController panelsController = Bootstrap.GetInstance().Panels;
            panelsController.ScreenManager.Back();
        }
    }
}
