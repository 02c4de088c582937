/*
 * Applies the user's saved theme. The accent defaults to "Purple" and the colour mode to System,
 * which follows the Windows light or dark setting.
 */
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Theming.Constant;

namespace DataEdit.Extensions.WPFGUI.Services
{
    public class DataEditAppVisualService : DataGearAppVisualService
    {
        public override void ApplyCurrentTheme()
        {
            // ----------------------------------------------------------------------------------------------------
            // Load and apply settings
            var fs = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

            // Accent
            AccentName = fs.UserSettings.GetValue("Appearance/ColorTheme", "Purple");

            // Mode
            var current = fs.UserSettings.GetValue("Appearance/ColorMode", ColorMode.System);
            // A stored mode other than these three leaves DarkMode as it was before ApplyTheme
            // runs.
            switch (current)
            {
                case ColorMode.System:
                    // System mode is dark exactly when Windows reports a theme that is not light.
                    DarkMode = !IsWindowsThemeLight();
                    break;
                case ColorMode.Light:
                    DarkMode = false;
                    break;
                case ColorMode.Dark:
                    DarkMode = true;
                    break;
            }

            // Apply
            this.ApplyTheme();
        }
    }
}
