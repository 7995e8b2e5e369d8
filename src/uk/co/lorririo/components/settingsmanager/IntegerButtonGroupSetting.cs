/*
 * Ties an int setting to an IntegerButtonGroup: the group's value at construction is the default,
 * and the view callback sets the group. Changes in the group write back into Value.
 */
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.lorririo.components.settingsmanager
{
    public class IntegerButtonGroupSetting : IntegerSetting
    {

        public IntegerButtonGroupSetting(object key, IntegerButtonGroup buttonGroup, UnityAction<int> onValueChanged)
            : base(key, buttonGroup.Value, onValueChanged, (int value) =>
            {
                buttonGroup.Value = value;
                return;
            })
        {
            buttonGroup.OnValueChanged.AddListener((int value) =>
            {
                Value = value;
                return;
            });
        }
    }
}
