/*
 * Ties an int setting to a Slider and truncates the slider's float value, so 3.7 is stored as 3.
 * The default is the slider's value at construction, and the view callback moves the slider.
 */
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.lorririo.components.settingsmanager
{
    public class IntegerSliderSetting : IntegerSetting
    {
        public IntegerSliderSetting(object key, Slider slider, UnityAction<int> onValueChanged)
            : base(key, (int)slider.value, onValueChanged, (int value) =>
            {
                slider.value = value;
                return;
            })
        {
            slider.onValueChanged.AddListener((float value) =>
            {
                Value = (int)value;
                return;
            });
        }
    }
}
