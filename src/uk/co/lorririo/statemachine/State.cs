namespace uk.co.lorririo.statemachine
{
    /// <summary>
    /// An interface for a state. 
    /// </summary>
	public abstract class State
	{
        /// <summary>
        /// Called when the state is entered.
        /// </summary>
        public abstract void OnStateEnter();

        /// <summary>
        /// Called when the stase is exited.
        /// </summary>
        public abstract void OnStateExit();


    }
}
