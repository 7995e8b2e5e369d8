// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvents that call their runtime listeners in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, so a copy of the event starts with none (as in the engine).
        [NonSerialized] private List<Delegate> calls;

        private List<Delegate> Calls { get { return calls ?? (calls = new List<Delegate>()); } }

        public void RemoveAllListeners() { Calls.Clear(); }

        protected void AddCall(Delegate call) { if (call != null) Calls.Add(call); }

        protected void RemoveCall(Delegate call) { Calls.RemoveAll(c => c.Equals(call)); }

        // Listeners added or removed while invoking take effect from the next Invoke.
        protected Delegate[] GetCalls() { return Calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (Delegate d in GetCalls()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in GetCalls()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
