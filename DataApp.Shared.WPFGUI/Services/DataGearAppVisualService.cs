using System.Windows.Media;
using WelmeLio.ApplicationCore.WPF.Services;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.Core.WPFGUI.Theming.Applicator;

namespace DataApp.Shared.WPFGUI.Services
{
    /// <summary>
    /// The visual service the data programs share. Each program derives from it and reads its own
    /// appearance settings (accent and colour mode) in ApplyCurrentTheme before applying them. It
    /// also makes the colour schemes of the programs' grids from the applied theme: Scheme for a
    /// plain grid, and one per view, its headers tinted by a hue offset from the accent.
    /// </summary>
    public class DataGearAppVisualService : AppVisualService
    {
        /// <summary>The scheme of a plain grid in the current theme.</summary>
        public TextGridColorScheme Scheme => CreateColorSchema(Colors.Transparent);

        /// <summary>A grid scheme in the current theme; a background that is not transparent replaces the theme's.</summary>
        public TextGridColorScheme CreateColorSchema(Color background)
        {
            var scheme = CreateBase();
            if (background.A != 0)
            {
                scheme.Background = background;
            }
            return scheme;
        }

        /// <summary>A grid scheme whose headers take the accent's hue turned by hueOffset degrees.</summary>
        public TextGridColorScheme CreateColorSchema(double hueOffset)
        {
            var scheme = CreateBase();
            var accent = (ThemeApplicator.FindTheme(AccentName) ?? ThemeApplicator.FindTheme("Blue")).Accent;
            var hue = (WelmeLio.Core.WPFGUI.Theming.Applicator.Model.HSBColor.FromColor(accent).Hue + hueOffset) % 360;
            scheme.HeaderBackground = FromHSB(hue < 0 ? hue + 360 : hue, 0.25, DarkMode ? 0.35 : 0.95);
            return scheme;
        }

        private TextGridColorScheme CreateBase()
        {
            var scheme = new TextGridColorScheme
            {
                Background = GetThemeColor("Background") ?? (DarkMode ? Color.FromRgb(0x20, 0x20, 0x20) : Colors.White),
                Foreground = GetThemeColor("Foreground") ?? (DarkMode ? Color.FromRgb(0xF0, 0xF0, 0xF0) : Colors.Black),
                HeaderBackground = GetThemeColor("Gray.S05") ?? (DarkMode ? Color.FromRgb(0x30, 0x30, 0x30) : Color.FromRgb(0xF2, 0xF2, 0xF2)),
                GridLine = DarkMode ? Color.FromRgb(0x44, 0x44, 0x44) : Color.FromRgb(0xD8, 0xD8, 0xD8),
                Selection = DarkMode ? Color.FromRgb(0x26, 0x4F, 0x78) : Color.FromRgb(0xCC, 0xE4, 0xF7)
            };
            scheme.HeaderForeground = scheme.Foreground;
            return scheme;
        }

        private static Color FromHSB(double hue, double saturation, double brightness)
        {
            double c = brightness * saturation;
            double x = c * (1 - System.Math.Abs((hue / 60) % 2 - 1));
            double m = brightness - c;
            double r, g, b;
            if (hue < 60) { r = c; g = x; b = 0; }
            else if (hue < 120) { r = x; g = c; b = 0; }
            else if (hue < 180) { r = 0; g = c; b = x; }
            else if (hue < 240) { r = 0; g = x; b = c; }
            else if (hue < 300) { r = x; g = 0; b = c; }
            else { r = c; g = 0; b = x; }
            return Color.FromRgb((byte)((r + m) * 255), (byte)((g + m) * 255), (byte)((b + m) * 255));
        }
    }
}
