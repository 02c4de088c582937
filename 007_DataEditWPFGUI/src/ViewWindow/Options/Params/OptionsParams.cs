using WelmeLio.Core.Architecture.Settings;

namespace DataEdit.WPFGUI.ViewWindow.Options.Params
{
    /// <summary>
    /// This combines the application and user caches. ChangeCount counts pending edits, and
    /// TotalChangeCount also includes edits already saved in this session.
    /// </summary>
    public class OptionsParams : Interface.ISettingsContainer
    {
        #region Fields

        /// <summary>The stored application settings</summary>
        private readonly Interface.IOptionCache _applicationSettings;

        /// <summary>The stored user settings</summary>
        private readonly Interface.IOptionCache _userSettings;

        /// <summary>Storage area for the saved change count</summary>
        private int _savedChangeCount;

        #endregion

        #region Construction

        /// <summary>Creates an instance of this object</summary>
        /// <param name="applicationSettings">The application settings</param>
        /// <param name="userSettings">The user settings</param>
        public OptionsParams(Setting applicationSettings, Setting userSettings) {
            // Create the cached settings
            _applicationSettings = new Common.OptionCacheSetting(applicationSettings);
            // Each Setting is wrapped in a cache, so edits are held until Save or thrown away by
            // Clear.
            _userSettings = new Common.OptionCacheSetting(userSettings);
        }

        #endregion

        #region Public properties

        /// <summary>Indicates the application settings</summary>
        public Interface.IOptionCache ApplicationSettings {
            // The same cache instance is returned for the whole lifetime of this object.
            get { return _applicationSettings; }
        }

        /// <summary>Indicates the user settings</summary>
        public Interface.IOptionCache UserSettings {
            // The same cache instance is returned for the whole lifetime of this object.
            get { return _userSettings; }
        }

        /// <summary>Indicates the current change count</summary>
        /// <remarks>Can be used to determine if a change needs to be saved.</remarks>
        public int ChangeCount {
            // For example, 2 pending application edits plus 1 pending user edit gives 3.
            get { return _applicationSettings.ChangeCount + _userSettings.ChangeCount; }
        }

        /// <summary>
        /// This still counts after a save. For example, saving 3 edits and then making 1 more gives
        /// 3 + 1 = 4, which drives DialogResult.
        /// </summary>
        public int TotalChangeCount {
            // _savedChangeCount only ever grows; Clear does not reduce it.
            get { return _savedChangeCount + ChangeCount; }
        }

        #endregion

        #region Public methods

        /// <summary>Saves the cached values</summary>
        public void Save() {
            // Add to the saved count
            _savedChangeCount += ChangeCount;

            // Save the cached settings
            _applicationSettings.Save();
            // The count is added before the caches save, because ChangeCount is read from the
            // caches before they write.
            _userSettings.Save();
        }

        /// <summary>Clears the cached values</summary>
        public void Clear() {
            // Clear the cached settings
            _applicationSettings.Clear();
            // Clear discards only pending edits; counts from earlier saves stay in
            // TotalChangeCount.
            _userSettings.Clear();
        }

        #endregion
    }
}
