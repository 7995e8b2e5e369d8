namespace uk.co.lorririo.components.settingsmanager
{
    /// <summary>
    /// This interface defines common methods that are called by the SettingsManager class on all
    /// services. In particular it defines type/name keys to easily search for a particular
    /// setting using SM.getSetting().
    /// 
    /// For instance all SM services are expected to have an override for save(), load() and update().
    /// 
    /// Save() method should record the value of this setting in an important place,
    /// typically a static variable.
    /// 
    /// Load() should restore the service to what it expects, usually typical or safe starting value(s).
    /// 
    /// Update() should upadte this setting in some way as part of the SM Update() method.
    /// 
    /// </summary>
    public interface ISetting
	{
        /// <summary>
        /// The object is used as part of the service key for this setting
        /// </summary>
		object Key { get; }
        /// <summary>
        /// Called when SettingsManager.Save() is called. Should record the current value of this setting
        /// in a static place, such as PlayerPrefs
        /// </summary>
		void Save();
        /// <summary>
        /// Called when SettingsManager.Load() is called. Should restore the service in some way, typically
        /// to a typical start value
        /// </summary>
		void Load();
        /// <summary>
        /// Called every frame by the SettingsService.Update() method. Eg if you need to know the value of a
        /// setting in order to set another. You can move the 'load' type behaviour into this method, but it seems more
        /// appropriate to me to use update() only if you really need to.
        /// </summary>
		void Update();
	}

}
