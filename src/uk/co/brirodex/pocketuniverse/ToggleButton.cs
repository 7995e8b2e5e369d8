/*
 * A button that flips a bool on click, shows one of two objects for on and off, and raises
 * OnToggle only when the value really changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse
{
    public class OnToggleEvent : UnityEvent<bool> { }
    public class ToggleButton : MonoBehaviour
    {
        public GameObject OnObject;
        public GameObject OffObject;
        public bool DefaultValue;
        private bool isOn;
        public OnToggleEvent OnToggle;

        public bool IsOn
        {
            get
            {
                return isOn;
            }

            set
            {
                // The objects are refreshed even when the value is unchanged, so setting the same
                // value resyncs the view.
                if (value != isOn)
                {
                    isOn = value;
                    if (OnToggle == null)
                    {
                        OnToggle = new OnToggleEvent();
                    }
                    OnToggle.Invoke(isOn);
                }
                OnObject.SetActive(IsOn);
                OffObject.SetActive(!IsOn);
            }
        }

        void Awake()
        {
            // Replaces OnToggle, so listeners added before Awake are lost; a Button is needed on
            // this object.
            OnToggle = new OnToggleEvent();
            GetComponent<Button>().onClick.AddListener(Toggle);
            IsOn = DefaultValue;
        }

        public void Toggle()
        {
            IsOn = !IsOn;
        }

        /// <summary>
        /// Works like the setter, but the caller chooses whether listeners hear the change.
        /// </summary>
        public void SetIsOnImmediately(bool isOn, bool invokeListeners)
        {
            if (IsOn != isOn)
            {
                this.isOn = isOn;
                if (OnToggle == null)
                {
                    OnToggle = new OnToggleEvent();
                }
                if (invokeListeners)
                {
                    OnToggle.Invoke(isOn);
                }
            }
            OnObject.SetActive(IsOn);
            OffObject.SetActive(!IsOn);
        }
    }
}
