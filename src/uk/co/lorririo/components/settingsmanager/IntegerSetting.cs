/*
 * An int setting kept in PlayerPrefs under the settings prefix and its key, linked to a change
 * callback and a view callback.
 */
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.lorririo.components.settingsmanager
{
    public class IntegerSetting : ISetting
    {
        private object key;
        private int value;
        private int defaultValue;
        private UnityAction<int> onValueChanged;
        private UnityAction<int> updateView;

        public object Key
        {
            get { return key; }
        }
        public int Value
        {
            get { return value; }
            set
            {
                // The first assignment notifies even when it equals the default, so a loaded value
                // reaches the listener once; later assignments notify only on change. The callback
                // must not be null.
                if (initialized && this.value == value) return;

                initialized = true;
                this.value = value;
                onValueChanged.Invoke(this.value);
            }
        }
        public UnityAction<int> OnValueChanged
        {
            get { return onValueChanged; }
        }
        public UnityAction<int> UpdateView
        {
            get { return updateView; }
        }

        private bool initialized;

        public IntegerSetting(object key, int defaultValue, UnityAction<int> onValueChanged, UnityAction<int> updateView)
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
            PlayerPrefs.SetInt(SettingsManager.SettingsPath + key.ToString(), Value);
        }

        public void Load()
        {
            // A missing entry yields the default; the listeners run before the view is updated.
            Value = PlayerPrefs.GetInt(SettingsManager.SettingsPath + key.ToString(), defaultValue);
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
