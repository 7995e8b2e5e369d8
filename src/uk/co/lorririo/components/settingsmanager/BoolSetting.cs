/*
 * A bool setting kept in PlayerPrefs as 1 or 0 under the settings prefix and its key, linked to a
 * change callback and a view callback.
 */
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.settingsmanager
{
    public class BoolSetting : ISetting
    {
        private object key;
        private bool value;
        private bool defaultValue;
        private UnityAction<bool> onValueChanged;
        private UnityAction<bool> updateView;

        public object Key
        {
            get { return key; }
        }
        public bool Value
        {
            get { return value; }
            set
            {
                // The first assignment always notifies, even when it equals the default, so a
                // loaded value reaches the listener once; later assignments notify only on change.
                // The callback is invoked directly, so it must not be null.
                if (initialized && this.value == value) return;

                initialized = true;
                this.value = value;
                onValueChanged.Invoke(this.value);
            }
        }

        public UnityAction<bool> OnValueChanged
        {
            get { return onValueChanged; }
        }

        public UnityAction<bool> UpdateView
        {
            get { return updateView; }
        }

        private bool initialized;

        public BoolSetting(object key, bool defaultValue, UnityAction<bool> onValueChanged, UnityAction<bool> updateView)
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
            PlayerPrefs.SetInt(SettingsManager.SettingsPath + key.ToString(), Value ? 1 : 0);
        }

        public void Load()
        {
            // Only a stored 1 reads as true; a missing entry uses the default.
            Value = PlayerPrefs.GetInt(SettingsManager.SettingsPath + key.ToString(), defaultValue ? 1 : 0) == 1;
            updateView(Value);
        }

        public void Update()
        {
            // Pushes the current value to the view and the listener whether or not it changed.
            UpdateView(Value);
            OnValueChanged(Value);
        }
    }
}
