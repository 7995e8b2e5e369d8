/*
 * Collects one binding's from state, to state and transition as the binder's Bind, To and Via
 * calls arrive.
 */
namespace uk.co.lorririo.statemachine
{
    public class StateTransitionBinding
    {
        private State from;
        private State to;
        private Transition transition;

        public StateTransitionBinding()
        {
        }

        public void From(State state)
        {
            from = state;
            SetupTransition();
        }

        public void To(State state)
        {
            to = state;
            SetupTransition();
        }

        public void Via(Transition transition)
        {
            this.transition = transition;
            SetupTransition();
        }

        /// <summary>
        /// Every setter calls this, so whichever of the three arrives last hands both states to the
        /// transition; until then it does nothing.
        /// </summary>
        private void SetupTransition()
        {
            if (from == null || to == null || transition == null)
                return;

            transition.Initialize(from, to);
        }
        

        public bool IsComplete()
        {
            return from != null && to != null && transition != null;
        }

       
    }
}
