using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.Theming.Constant;

namespace DataStream.WPFGUI.Services
{
    /// <summary>
    /// Application Visual Service
    /// </summary>
    /// <seealso cref="DataApp.Shared.WPFGUI.Services.DataGearAppVisualService" />
    public class DataStreamAppVisualService : DataGearAppVisualService
    {
        /// <summary>
        /// Applies the current theme from the appearance options in the User Settings.
        /// </summary>
        public override void ApplyCurrentTheme()
        {
            var appFacilities = ZoneApplication.Current.Services.Locate<IAppFacilitiesService>();

            // The same keys and fallbacks as the appearance options page.
            AccentName = appFacilities.UserSettings.GetValue("Appearance/ColorTheme", "Cobalt");

            switch (appFacilities.UserSettings.GetValue("Appearance/ColorMode", default(ColorMode)))
            {
                case ColorMode.System:
                    DarkMode = !IsWindowsThemeLight();
                    break;
                case ColorMode.Light:
                    DarkMode = false;
                    break;
                case ColorMode.Dark:
                    DarkMode = true;
                    break;
            }

            ApplyTheme();
        }
    }
}
