/*
 * Shows the achievements list screen while this state is active, filling it from the game's
 * achievement list on entry and stepping the panel screen manager back on exit.
 */
using uk.co.lorririo.statemachine;
using uk.co.brirodex.pocketuniverse.panels;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class AchievementsMenuState : State
    {
        public override void OnStateEnter()
        {
            PanelsController panelsController = Bootstrap.GetInstance().Panels;
            panelsController.ScreenManager.Forward(panelsController.AchievementsListView.gameObject);
            panelsController.AchievementsListView.PopulateUI(Bootstrap.GetInstance().Achievements.List);
        }

        public override void OnStateExit()
        {
            PanelsController panelsController = Bootstrap.GetInstance().Panels;
            // Back pairs with the Forward made in OnStateEnter.
            panelsController.ScreenManager.Back();
        }
    }
}
