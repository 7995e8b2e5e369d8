/*
 * Brings the new-game panel forward and at once runs its randomize handler, so the setup opens as
 * if randomize had been pressed once; exit calls the screen manager's Exit.
 */
using uk.co.brirodex.pocketuniverse.panels;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class NewGameSetupState : State
    {
        public override void OnStateEnter()
        {
            PanelsController panelsController = Bootstrap.GetInstance().Panels;
            panelsController.ScreenManager.Forward(panelsController.NewGameView.gameObject);
            panelsController.NewGameView.OnRandomizeButtonClick();
        }

        public override void OnStateExit()
        {
            PanelsController panelsController = Bootstrap.GetInstance().Panels;
            panelsController.ScreenManager.Exit();
        }
    }
}
