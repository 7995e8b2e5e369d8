using System.Collections.Generic;
using UnityEngine;

namespace uk.co.lorririo.statemachine
{
    /// <summary>
	/// An abstract state machine with a history stack
	/// </summary>
	public abstract class StateMachine
	{
        /// <summary>
        /// The current state
        /// </summary>
		private State currentState;

        /// <summary>
        /// The key of the current state.
        /// </summary>
        private object currentKey;

		private Dictionary<object, State> states;

		private List<Transition> transitions;

        /// <summary>
        /// The history stack, which keeps track of the key for each state that has been entered
        /// </summary>
		private Stack<object> history;

		/// <summary>
		/// Constructor
		/// </summary>
		public StateMachine()
		{
            binder = new StateTransitionBinder(this);
            states = new Dictionary<object, State>();
            transitions = new List<Transition>();
            history = new Stack<object>();
            // This virtual call runs during construction, before any subclass constructor body or
            // field initializers have run.
            MapBindings(binder);
		}

	    private StateTransitionBinder binder;

        /// <summary>
        /// Called during construction, use this method to set up the state transition bindings for the state machine
        /// </summary>
        /// <param name="binder">The binder used to set up the state transitions for the state machine</param>
        public abstract void MapBindings(StateTransitionBinder binder);

	    /// <summary>
        /// Returns the current state
	    /// </summary>
	    public State CurrentState
	    {
            get { return currentState; }
	    }

        /// <summary>
        /// Returns the key for the current state
        /// </summary>
	    public object CurrentStateKey
	    {
	        get { return currentKey; }
	    }

        /// <summary>
        /// Returns a Dictionary containing all of the Key->State mappings for the state machine
        /// </summary>
	    public Dictionary<object, State> States
	    {
	        get { return states; }
	    }

        /// <summary>
        /// Returns a List containing all of the transitions in the state machine
        /// </summary>
	    public List<Transition> Transitions
	    {
	        get { return transitions; }
	    }

	    /// <summary>
        /// Returns the history stack, which keeps track of the key for each state that has been entered
	    /// </summary>
	    public Stack<object> History
	    {
            get { return history; }
	    }

        /// <summary>
        /// Sets the current state of the state machine without a transition
        /// </summary>
        /// <param name="key">The key of the new current state</param>
		public void SetCurrentState(object key)
		{
            State state = null;
            States.TryGetValue(key, out state);
            if (state != null)
            {
                currentState = state;
                currentKey = key;
                // Each direct set pushes the key, so setting the state repeatedly stacks duplicate
                // entries.
                history.Push(key);
                // No exit callback runs on the state being replaced.
                currentState.OnStateEnter();
            }
            else
            {
                Debug.LogError("A state with the key '" + key + "' has not been registered with the state machine.");
            }
            
		}

		/// <summary>
		/// Attempts to transition to a new state
		/// </summary>
        /// <param name="key">The key of the state that is being transitioned to.</param>
        /// <returns>True if the transition was successful, or false if no valid transition exists.</returns>
		public bool TransitionToState(object key)
		{
			return TransitionToState(key, true);
		}

        /// <summary>
        /// Attempts to transition to a new state. 
        /// </summary>
        /// <param name="key">The key of the state that is being transitioned to.</param>
        /// <param name="addToHistory">Set to true to add the state to the history stack</param>
        /// <returns>True if the transition was successful, or false if no valid transition exists.</returns>
		private bool TransitionToState(object key, bool addToHistory)
		{
		    State state = null;
            States.TryGetValue(key, out state);

			if (state != null)
			{
                // History is changed only once a valid transition is found, so a refused attempt
                // leaves the stack alone.
                foreach (Transition transition in Transitions)
				{
                    if (transition.IsValid(currentState, state))
					{
				        if (addToHistory)
				        {
                            // Keys are compared by value, so equal boxed enums count as the same key.
                            if (history.Count > 0 && Equals(history.Peek(), key))
                            {
                                // Going forward to the state on top of the stack is treated as going
                                // back, so that entry is consumed instead of pushed.
                                history.Pop();
                            }
                            else
                            {
                                // The state being left is pushed, unlike SetCurrentState, which pushes
                                // the state being entered.
                                history.Push(currentKey);
                            }
				        }

                        // The order is exit, then execute, then notify, then enter, and the
                        // current key stays the old one until the notify call.
                        currentState.OnStateExit();
                        transition.Execute(currentState, state);

                        OnTransitionAttempt(currentKey, key, true);

                        currentState = state;
                        currentKey = key;
                        state.OnStateEnter();

					    return true;
					}

				}
            
            }

            // This is also reached for unknown keys, with the failure reported and no error
            // logged.
            OnTransitionAttempt(currentKey, key, false);
            return false;

		}

		/// <summary>
		/// Attempts to transition back to the last state in the history stack. If successful, the state is not added to the history stack.
		/// </summary>
        /// <returns>True if the transition was successful, otherwise false.</returns>
		public bool TransitionBack()
        {
			if (history.Count == 0)
				return false;

            // The entry is put back if the transition that follows is refused.
            object key = history.Pop();
            if (TransitionToState(key, false))
                return true;
            history.Push(key);
            return false;
		}

		/// <summary>
        /// Called when a transition is attempted.
		/// </summary>
        /// <param name="fromKey">The key of the state being transitioned from.</param>
        /// <param name="toKey">The key of the state being transitioned to.</param>
        /// <param name="successful">Set to true if the transition was successful, otherwise false.</param>
		protected virtual void OnTransitionAttempt(object fromKey, object toKey, bool successful)
        {
			
		}

	}
}
