namespace uk.co.lorririo.statemachine
{
    /// <summary>
    /// An empty transition that can be used between two states.
    /// </summary>
	public class EmptyTransition : Transition
	{
		/// <summary>
		/// Use this when a binding needs no side effects; IsValid still restricts it to the bound
		/// pair of states.
		/// </summary>
		public EmptyTransition()
		{
		}

        /// <summary>
        /// Performs the transition.
        /// </summary>
        /// <param name="from">The state that the transition is from.</param>
        /// <param name="to">The state that the transition is to.</param>
        public override void Execute(State from, State to)
        {
            
        }
	}
}
