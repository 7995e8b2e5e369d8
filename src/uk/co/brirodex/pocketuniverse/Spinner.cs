/*
 * Base for plus/minus spinners. Subclasses supply the first value, the validity test, the view
 * update and the step actions, and this class owns the value and its change event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse
{
    public abstract class Spinner<T> : MonoBehaviour
    {
        public Button PlusButton;
        public Button MinusButton;

        private OnValueChangedEvent<T> onValueChanged;
        public OnValueChangedEvent<T> OnValueChanged
        {
            get
            {
                // Made on first use, so listeners can be added before Init.
                if (onValueChanged == null)
                {
                    onValueChanged = new OnValueChangedEvent<T>();
                }
                return onValueChanged;
            }
        }

        protected T value;
        public T Value
        {
            get { return value; }
            set
            {
                // Equal or invalid values are dropped silently; an accepted value updates the
                // subclass view before outside listeners hear of it.
                if (!value.Equals(this.value) && IsValidValue(value))
                {
                    this.value = value;
                    OnValueChange(this.value);
                    OnValueChanged.Invoke(this.value);
                }
            }
        }

        public virtual void Init()
        {
            Value = GetInitialValue();
            // Clearing first keeps repeated Init calls from stacking handlers; this does not
            // remove listeners set in the inspector.
            PlusButton.onClick.RemoveAllListeners();
            MinusButton.onClick.RemoveAllListeners();
            PlusButton.onClick.AddListener(OnIncrement);
            MinusButton.onClick.AddListener(OnDecrement);
        }

        protected abstract T GetInitialValue();
        protected abstract bool IsValidValue(T value);
        protected abstract void OnValueChange(T value);
        protected abstract void OnIncrement();
        protected abstract void OnDecrement();

        public class OnValueChangedEvent<K> : UnityEvent<K> { }
    }
}
