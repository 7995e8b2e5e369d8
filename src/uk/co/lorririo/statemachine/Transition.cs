namespace uk.co.lorririo.statemachine
{
    /// <summary>
    /// An interface for a transition between two states.
    /// </summary>
	public abstract class Transition
	{
        /// <summary>
        /// The state that the transition is from.
        /// </summary>
        protected State from;

        /// <summary>
        /// The state that the transition goes to.
        /// </summary>
        protected State to;


        public void Initialize(State from, State to)
        {
            this.from = from;
            this.to = to;
        }

        /// <summary>
        /// Performs the transition.
        /// </summary>
        /// <param name="from">The state that the transition is from.</param>
        /// <param name="to">The state that the transition is to.</param>
        public abstract void Execute(State from, State to);

        /// <summary>
        /// Checks to see if the transition is valid for the specified states.
        /// </summary>
        /// <param name="from">The state that the transition is from.</param>
        /// <param name="to">The state that the transition is to.</param>
        public bool IsValid(State from, State to)
        {
            // Matching is by reference, so each transition serves exactly one ordered pair of
            // states.
            return this.from == from && this.to == to;
        }

    }
}
