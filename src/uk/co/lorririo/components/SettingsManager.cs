/*
 * Keeps settings by their Key and passes Load, Save and Update to every one of them, in the
 * dictionary's order.
 */
using System.Collections.Generic;
using uk.co.lorririo.components.settingsmanager;
using UnityEngine;

namespace uk.co.lorririo.components
{
    public class SettingsManager
    {
        /// <summary>
        /// Prefix for each stored key, joined with the setting key's ToString, so keys with equal
        /// text share storage.
        /// </summary>
        public const string SettingsPath = "Settings/";
        private Dictionary<object, ISetting> settings;

        public SettingsManager()
        {
            settings = new Dictionary<object, ISetting>();
        }

        public void Load()
        {
            foreach (KeyValuePair<object, ISetting> setting in settings)
            {
                setting.Value.Load();
            }
        }

        public void Save()
        {
            foreach (KeyValuePair<object, ISetting> setting in settings)
            {
                setting.Value.Save();
            }
        }

        public void Update()
        {
            foreach (KeyValuePair<object, ISetting> setting in settings)
            {
                setting.Value.Update();
            }
        }

        public void RegisterSetting(ISetting setting)
        {
            // Dictionary.Add throws on a key that is already registered.
            settings.Add(setting.Key, setting);
        }

        public ISetting GetSetting(object key)
        {
            ISetting setting = null;
            // Gives null when no setting has the key.
            settings.TryGetValue(key, out setting);
            return setting;
        }
    }
}
