/*
 * Shows how a state machine subclass is set up: MapBindings, run by the base constructor,
 * registers two states and one transition each way between them, then forces the start state.
 */
namespace uk.co.lorririo.statemachine
{
    public class StateMachineExample : StateMachine
    {
        public StateMachineExample()
        {
        }

        public override void MapBindings(StateTransitionBinder binder)
        {
            // The first state added becomes current, because AddState calls SetCurrentState while
            // no state is set, so state1 is entered first.
            binder
                .AddState<ExampleState>("state1")
                .AddState(new ExampleState2(), "state2");

            binder
                .Bind("state1")
                    .To("state2")
                        .Via<ExampleTransition>();

            binder
                .Bind("state2")
                    .To("state1")
                        .Via(new ExampleTransition2());

            // This then moves to state2 without a transition and pushes its key onto the history
            // after the key of state1.
            SetCurrentState("state2");
        }

        private class ExampleState : State
        {
           

            public override void OnStateEnter()
            {
            }

            public override void OnStateExit()
            {
            }
        }

        private class ExampleState2 : State
        {
            public override void OnStateEnter()
            {
            }

            public override void OnStateExit()
            {
            }
        }

        private class ExampleTransition : Transition
        {
            public override void Execute(State from, State to)
            {
                
            }
        }

        private class ExampleTransition2 : Transition
        {
            public override void Execute(State from, State to)
            {

            }
        }
    }
}
