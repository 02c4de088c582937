/*
 * Holds the application and user settings as two change-tracking caches. It keeps a running total
 * of changes across Save calls, so callers can tell both what is still pending and whether
 * anything changed at all.
 */
using DataStream.WPFGUI.WindowView.Options.Common;
using DataStream.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Architecture.Settings;

namespace DataStream.WPFGUI.WindowView.Options.Params
{
    public class OptionsParams : ISettingsContainer
    {
        private readonly IOptionCache _applicationSettings;
        private readonly IOptionCache _userSettings;
        private int _savedChangeCount;

        public OptionsParams(Setting applicationSettings, Setting userSettings)
        {
            _applicationSettings = new OptionCacheSetting(applicationSettings);
            _userSettings = new OptionCacheSetting(userSettings);
        }

        public IOptionCache ApplicationSettings => _applicationSettings;

        public IOptionCache UserSettings => _userSettings;

        public int ChangeCount => _applicationSettings.ChangeCount + _userSettings.ChangeCount;

        public int TotalChangeCount => _savedChangeCount + ChangeCount;

        public void Save()
        {
            // Added before the caches save, so the count pending at that moment is kept; e.g. 2
            // application plus 1 user change raises the saved total by 3.
            _savedChangeCount += ChangeCount;
            _applicationSettings.Save();
            _userSettings.Save();
        }

        public void Clear()
        {
            _applicationSettings.Clear();
            _userSettings.Clear();
        }
    }
}
