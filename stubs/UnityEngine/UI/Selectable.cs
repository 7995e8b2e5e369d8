// Stand-in for UnityEngine.UI.Selectable and Button (Unity UI): interactable drives the state transition the subclasses override; Button holds onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (isActiveAndEnabled) DoStateTransition(CurrentState, false);
            }
        }

        // No pointer reaches the stand-in, so the state is Normal or Disabled.
        private SelectionState CurrentState { get { return m_Interactable ? SelectionState.Normal : SelectionState.Disabled; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            DoStateTransition(CurrentState, true);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            if (isActiveAndEnabled && m_Interactable) DoStateTransition(CurrentState, false);
        }

        // The engine tints or swaps the graphics here; the stand-in draws nothing.
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }
}
