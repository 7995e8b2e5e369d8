using System;
using UnityEngine;

namespace uk.co.lorririo.statemachine
{
    /// <summary>
    /// Sets up bindings between states and transitions in a state machine. Use the Fluent interface to set up bindings
    /// e.g. 
    /// <code>
    /// binder
    ///     .Bind("state1")
    ///         .To("state2")
    ///             .Via<ExampleTransition>();
    /// </code>
    /// 
    /// </summary>
    public class StateTransitionBinder
    {
        private StateTransitionBinding activeBinding;

        private StateMachine machine;

        /// <summary>
        /// Tracks the current binding stage, to help ensure the binding methods are called in the correct sequence
        /// </summary>
        private Stage stage;


        public StateTransitionBinder(StateMachine machine)
        {
            this.machine = machine;
            // This starts as Completed so that the first call must be Bind.
            stage = Stage.Completed;
        }

        /// <summary>
        /// Instantiates a new state using a generic type and adds it to the state machine using the specified key.
        /// </summary>
        /// <typeparam name="StateType">The type of the state</typeparam>
        /// <param name="key">The key used to reference the state when setting up bindings</param>
        public StateTransitionBinder AddState<StateType>(object key) where StateType : State
        {
            AddState(Activator.CreateInstance<StateType>(), key);
            return this;
        }

        /// <summary>
        /// Adds a new state to the state transition binder
        /// </summary>
        public StateTransitionBinder AddState(State state, object key)
        {
            // A duplicate key throws from Dictionary.Add.
            machine.States.Add(key, state);

            // Only the first state added is entered automatically.
            if (machine.CurrentState == null)
                machine.SetCurrentState(key);

            return this;
        }

        /// <summary>
        /// Starts a new state transition binging process
        /// </summary>
        /// <param name="key">The state the binding transition leaves from</param>
        public StateTransitionBinder Bind(object key)
        {
            // Via is also accepted here because a finished chain leaves the stage at Via, not
            // Completed.
            if (stage != Stage.Completed && stage != Stage.Via)
                return Error("Your bindings have not been set up correctly. You must call the binding methods in the correct order: Bind -> To -> Via");

            // The new binding is replaced before the key is checked, so a failed lookup leaves
            // activeBinding null.
            activeBinding = new StateTransitionBinding();

            State state = null;
            machine.States.TryGetValue(key, out state);
            if (state == null)
                return Error("A state with the key '" + key + "' has not been registered with the state machine.");

            activeBinding.From(state);
            // The stage does not advance on error, so after an error a later To or Via is rejected
            // by the stage check.
            stage = Stage.From;
            return this;
        }

        /// <summary>
        /// Sets up a state transition to occur between the state specified by Bind, and the specific state
        /// </summary>
        /// <param name="key">The state the binding transistion transitions to</param>
        public StateTransitionBinder To(object key)
        {
            if (stage != Stage.From)
                return Error("Your bindings have not been set up correctly. You must call the binding methods in the correct order: Bind -> To -> Via");

            State state = null;
            machine.States.TryGetValue(key, out state);
            if (state == null)
                return Error("A state with the key '" + key + "' has not been registered with the state machine.");

            activeBinding.To(state);
            stage = Stage.To;
            return this;
        }

        /// <summary>
        /// Specifies the transition that occurs between the two specified states 
        /// </summary>
        /// <typeparam name="TransitionType">The transition to use between the specified states</typeparam>
        public StateTransitionBinder Via<TransitionType>() where TransitionType : Transition
        {
            return Via(Activator.CreateInstance<TransitionType>());
        }

        /// <summary>
        /// Specifies the transition that occurs between the two specified states 
        /// </summary>
        /// <param name="transition">The transition instance to use between the specified states</param>
        public StateTransitionBinder Via(Transition transition)
        {
            if (stage != Stage.To)
                return Error("Your bindings have not been set up correctly. You must call the binding methods in the correct order: Bind -> To -> Via");


            // Every Via, including ones reached through ViaEmptyTransition, adds a separate
            // transition object. Binding the same pair twice means the first in the list wins.
            activeBinding.Via(transition);
            if (activeBinding.IsComplete())
                machine.Transitions.Add(transition);

            stage = Stage.Via;

            return this;
        }

        /// <summary>
        /// Specifies an empty transition that occurs between the two specified states 
        /// </summary>
        public StateTransitionBinder ViaEmptyTransition()
        {
            return Via(new EmptyTransition());
        }

        private StateTransitionBinder Error(string str)
        {
            Debug.LogError(str);
            // The stage is reset, so the rest of a failed chain is refused and the next Bind
            // starts afresh.
            activeBinding = null;
            stage = Stage.Completed;
            return this;
        }

        private enum Stage
        {
            From,
            To,
            Via,
            Completed
        }

     
    }
}
