/*
 * Shows the more-games panel through the screen manager's Enter when the state is entered, and
 * removes it with Exit when the state is left.
 */
using uk.co.brirodex.pocketuniverse.panels;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class MoreGamesState : State
    {
        public override void OnStateEnter()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Panels.ScreenManager.Enter(bootstrap.Panels.MoreGamesView.gameObject);
        }

        public override void OnStateExit()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.Panels.ScreenManager.Exit();
        }
    }
}
