/*
 * Ties a bool setting to a Switch: the default comes from the Switch, the view callback sets the
 * Switch with listeners invoked, and its OnSwitch event writes back into Value.
 */
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.lorririo.components.settingsmanager
{
    public class BoolSwitchSetting : BoolSetting
    {
        public BoolSwitchSetting(object key, Switch component, UnityAction<bool> onValueChanged)
            : base(key, component.DefaultValue, onValueChanged, (bool value) =>
            {
                component.SetIsOnImmediately(value, true);
                return;
            })
        {
            component.OnSwitch.AddListener((bool value) =>
            {
                Value = value;
                return;
            });
        }
    }
}
