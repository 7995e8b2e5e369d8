/*
 * On entering the main menu, hides the grid and sets physics time through SetTimeSpeed1; leaving
 * the menu does nothing.
 */
using uk.co.brirodex.pocketuniverse.game;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class MainMenuState : State
    {
        public override void OnStateEnter()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            bootstrap.Game.Grid.gameObject.SetActive(false);
            bootstrap.Game.Physics.SetTimeSpeed1();
        }

        public override void OnStateExit()
        {

        }
    }
}
