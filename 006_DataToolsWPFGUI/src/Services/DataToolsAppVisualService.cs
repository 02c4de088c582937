/*
 * Reads the accent colour and colour mode from the user settings, which are found through the
 * application's service locator. It sets AccentName and DarkMode from them, then calls ApplyTheme
 * so the inherited visual service applies the result.
 */
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Theming.Constant;

namespace DataTools.WPFGUI.Services
{
    /// <summary>
    /// Application Visual Service
    /// </summary>
    /// <seealso cref="DataApp.Shared.WPFGUI.Services.DataGearAppVisualService" />
    public class DataToolsAppVisualService : DataGearAppVisualService
    {
        /// <summary>
        /// Applies the current theme determining all theme setting from the User Settings.
        /// </summary>
        public override void ApplyCurrentTheme()
        {
            var appFacilities = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

            // Falls back to "Blue" when no colour theme is stored.
            AccentName = appFacilities.UserSettings.GetValue("Appearance/ColorTheme", "Blue");

            // An unset colour mode falls back to System. A stored value outside the three cases
            // leaves DarkMode as it was before this call.
            switch (appFacilities.UserSettings.GetValue("Appearance/ColorMode", ColorMode.System))
            {
                case ColorMode.System:
                    // System mode takes the inverse of IsWindowsThemeLight, so a light Windows
                    // theme gives DarkMode false.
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
