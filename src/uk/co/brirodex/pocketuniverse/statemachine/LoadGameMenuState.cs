/*
 * State with empty enter and exit hooks; it does nothing itself when entered or left.
 */
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class LoadGameMenuState : State
    {
        public override void OnStateEnter()
        {
           
        }

        public override void OnStateExit()
        {
           
        }
    }
}
