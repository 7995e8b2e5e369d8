/*
 * A string setting kept in PlayerPrefs under the settings prefix and its key, linked to a change
 * callback and a view callback.
 */
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.settingsmanager
{
    public class StringSetting : ISetting
    {
        private object key;
        private string value;
        private string defaultValue;
        private UnityAction<string> onValueChanged;
        private UnityAction<string> updateView;

        public object Key
        {
            get { return key; }
        }
        public string Value
        {
            get { return value; }
            set
            {
                // Change is tested by calling Equals on the current string. The first assignment
                // notifies even when it equals the default; later ones notify only on change.
                if (initialized && this.value.Equals(value)) return;

                initialized = true;
                this.value = value;
                onValueChanged.Invoke(this.value);
            }
        }
        public UnityAction<string> OnValueChanged
        {
            get { return onValueChanged; }
        }

        public UnityAction<string> UpdateView
        {
            get { return updateView; }
        }

        private bool initialized;

        /// <summary>
        /// Value starts as the default but counts as unset until it is first assigned.
        /// </summary>
        public StringSetting(object key, string defaultValue, UnityAction<string> onValueChanged, UnityAction<string> updateView)
        {
            this.initialized = false;
            this.key = key;
            this.defaultValue = defaultValue;
            this.value = defaultValue;
            this.onValueChanged = onValueChanged;
            this.updateView = updateView;
        }

        public void Save()
        {
            PlayerPrefs.SetString(SettingsManager.SettingsPath + key.ToString(), Value);
        }

        public void Load()
        {
            // A missing entry yields the default; the listeners run before the view is updated.
            Value = PlayerPrefs.GetString(SettingsManager.SettingsPath + key.ToString(), defaultValue);
            updateView(Value);
        }

        public void Update()
        {
            UpdateView(Value);
            // Pushes the current value to the view and the listener whether or not it changed.
            OnValueChanged(Value);
        }
    }
}
