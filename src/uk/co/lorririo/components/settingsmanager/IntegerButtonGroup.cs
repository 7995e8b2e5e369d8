/*
 * A group of buttons standing for the indices 0 to Buttons.Length - 1. The selected button is made
 * non-interactable and the rest interactable, and OnValueChanged reports changes. Clicks are not
 * wired here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace uk.co.lorririo.components.settingsmanager
{
    public class IntegerButtonGroup : MonoBehaviour
    {
        public Button[] Buttons;

        private int value;

        private OnValueChangedEvent onValueChanged;

        public int Value
        {
            get { return value; }
            set
            {
                bool change = this.value != value;

                this.value = value;

                // Clamps the value into range: with three buttons, 7 becomes 2 and -1 becomes 0.
                if (this.value >= Buttons.Length)
                {
                    this.value = Buttons.Length - 1;
                }
                else if (this.value < 0)
                {
                    this.value = 0;
                }

                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].interactable = i != this.value;
                }

                if (change)
                {
                    OnValueChanged.Invoke(this.value);
                }
            }
        }

        public OnValueChangedEvent OnValueChanged
        {
            get
            {
                // Made on first use, so listeners can attach before any change.
                if (onValueChanged == null)
                {
                    onValueChanged = new OnValueChangedEvent();
                }
                return onValueChanged;
            }
        }

        void Awake()
        {
            // Value starts at 0, so the first button shows as selected until Value is set.
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].interactable = i != Value;
            }
        }

        public class OnValueChangedEvent : UnityEvent<int> { }
    }
}
