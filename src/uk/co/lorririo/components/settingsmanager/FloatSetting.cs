/*
 * A float setting kept in PlayerPrefs under the settings prefix and its key, linked to a change
 * callback and a view callback.
 */
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.settingsmanager
{
    public class FloatSetting : ISetting
    {
        private object key;
        private float value;
        private float defaultValue;
        private UnityAction<float> onValueChanged;
        private UnityAction<float> updateView;

        public object Key
        {
            get { return key; }
        }
        public float Value
        {
            get { return value; }
            set
            {
                // Change is tested by exact float equality. The first assignment notifies even
                // when it equals the default; later ones notify only on change.
                if (initialized && this.value == value) return;

                initialized = true;
                this.value = value;
                onValueChanged.Invoke(this.value);
            }
        }
        public UnityAction<float> OnValueChanged
        {
            get { return onValueChanged; }
        }

        public UnityAction<float> UpdateView
        {
            get { return updateView; }
        }

        private bool initialized;

        /// <summary>
        /// Value starts at the default but counts as unset until it is first assigned.
        /// </summary>
        public FloatSetting(object key, float defaultValue, UnityAction<float> onValueChanged, UnityAction<float> updateView)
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
            PlayerPrefs.SetFloat(SettingsManager.SettingsPath + key.ToString(), Value);
        }

        public void Load()
        {
            // A missing entry yields the default; the value then goes to the view after the
            // listeners have run.
            Value = PlayerPrefs.GetFloat(SettingsManager.SettingsPath + key.ToString(), defaultValue);
            UpdateView(Value);
        }

        public void Update()
        {
            // Pushes the current value to the view and the listener whether or not it changed.
            UpdateView(Value);
            OnValueChanged(Value);
        }
    }
}
