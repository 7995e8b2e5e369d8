/*
 * Ties a float setting to a Slider: the slider's value at construction is the default, and the
 * view callback moves the slider. Slider changes write into Value, where the equality test stops
 * an echo of the same value.
 */
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.lorririo.components.settingsmanager
{
    public class FloatSliderSetting : FloatSetting
    {
        public FloatSliderSetting(object key, Slider slider, UnityAction<float> onValueChanged)
            : base(key, slider.value, onValueChanged, (float value) =>
            {
                slider.value = value;
                return;
            })
        {
            slider.onValueChanged.AddListener((float value) =>
            {
                Value = value;
                return;
            });
        }
    }
}
