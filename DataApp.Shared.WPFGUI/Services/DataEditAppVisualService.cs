using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Theming.Constant;

namespace DataApp.Shared.WPFGUI.Services
{
    /// <summary>
    /// The editor's visual service. Besides the theme it holds the highlight colours of the grids,
    /// made again for the mode each time the theme is applied.
    /// </summary>
    public class DataEditAppVisualService : DataGearAppVisualService
    {
        /// <summary>
        /// The highlight colours of the grids for the current mode.
        /// </summary>
        public GridSchemeHighlight SchemeHighlight { get; private set; } = GridSchemeHighlight.CreateSchema();

        /// <summary>
        /// Settings default to the accent "Purple" and the mode System, which follows the Windows
        /// light or dark theme.
        /// </summary>
        public override void ApplyCurrentTheme()
        {
            var fs = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

            AccentName = fs.UserSettings.GetValue("Appearance/ColorTheme", "Purple");

            switch (fs.UserSettings.GetValue("Appearance/ColorMode", ColorMode.System))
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

        public override void ApplyTheme()
        {
            SchemeHighlight = GridSchemeHighlight.CreateSchema(DarkMode);
            base.ApplyTheme();
        }
    }
}
