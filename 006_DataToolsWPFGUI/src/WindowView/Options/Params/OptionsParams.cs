/*
 * Holds the two OptionCacheSetting caches that sit in front of the application and user Setting
 * objects while the options window edits them. It adds their pending change counts together and
 * keeps a running total of the changes already saved, so callers can tell both whether anything is
 * unsaved and whether anything changed at all in this session.
 */
using DataTools.WPFGUI.WindowView.Options.Common;
using DataTools.WPFGUI.WindowView.Options.Interface;
using WelmeLio.Core.Architecture.Settings;

namespace DataTools.WPFGUI.WindowView.Options.Params
{
    public class OptionsParams: ISettingsContainer
    {
        private readonly IOptionCache _applicationSettings;
        private readonly IOptionCache _userSettings;
        private int _savedChangeCount;
        public OptionsParams(Setting applicationSettings, Setting userSettings)
        {
            _applicationSettings = new OptionCacheSetting(applicationSettings);
            _userSettings = new OptionCacheSetting(userSettings);
        }
        public IOptionCache ApplicationSettings
        {
            get
            {
                return _applicationSettings;
            }
        }
        public IOptionCache UserSettings
        {
            get
            {
                return _userSettings;
            }
        }
        public int ChangeCount
        {
            get
            {
                // Pending changes in both caches; WindowOptionsModel compares this against its
                // baseline to enable Save.
                return _applicationSettings.ChangeCount + _userSettings.ChangeCount;
            }
        }

        public int TotalChangeCount
        {
            get
            {
                // Saved plus pending. For example, save after 3 edits and then make 2 more: 3 + 2
                // = 5.
                return _savedChangeCount + this.ChangeCount;
            }
        }
        public void Save()
        {
            // The count is taken before the caches save, so it reflects the changes being written
            // even if saving resets their counters.
            _savedChangeCount += this.ChangeCount;
            _applicationSettings.Save();
            _userSettings.Save();
        }
        public void Clear()
        {
            // Called from WindowOptionsModel.ConfirmClose once closing is allowed.
            _applicationSettings.Clear();
            _userSettings.Clear();
        }
    }
}
