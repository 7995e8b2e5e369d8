// Stand-in for UnityEngine.UI.Selectable and Button (Unity UI): interactable and a pointer held down (OnPointerDown/Up, as the
// event system would call them) drive the state transition the subclasses override; Button holds onClick, invoked by OnPointerClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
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

        private bool isPointerDown;

        // There is no hover in the stand-in, so the state is Normal, Pressed or Disabled.
        private SelectionState CurrentState
        {
            get { return !m_Interactable ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed : SelectionState.Normal; }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            isPointerDown = true;
            if (isActiveAndEnabled && m_Interactable) DoStateTransition(CurrentState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
            if (isActiveAndEnabled && m_Interactable) DoStateTransition(CurrentState, false);
        }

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

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
        }
    }
}
