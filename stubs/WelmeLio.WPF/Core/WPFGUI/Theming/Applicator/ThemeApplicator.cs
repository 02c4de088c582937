// Replacement for the framework's theme list (WelmeLio.Core.WPFGUI); called members only.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using WelmeLio.Core.WPFGUI.Theming.Applicator.Model;

namespace WelmeLio.Core.WPFGUI.Theming.Applicator
{
    /// <summary>The accent themes the visual service can apply.</summary>
    public static class ThemeApplicator
    {
        private static readonly ThemeItem[] Themes =
        {
            new ThemeItem("Blue", Color.FromRgb(0x1E, 0x64, 0xC8)),
            new ThemeItem("Purple", Color.FromRgb(0x6A, 0x3D, 0x9A)),
            new ThemeItem("Green", Color.FromRgb(0x2E, 0x7D, 0x32)),
            new ThemeItem("Red", Color.FromRgb(0xC6, 0x28, 0x28)),
            new ThemeItem("Orange", Color.FromRgb(0xEF, 0x6C, 0x00)),
            new ThemeItem("Teal", Color.FromRgb(0x00, 0x79, 0x6B)),
        };

        public static List<ThemeItem> ListThemes()
        {
            return Themes.ToList();
        }

        /// <summary>The theme of that name; null when there is none.</summary>
        public static ThemeItem FindTheme(string name)
        {
            return Themes.FirstOrDefault(theme => theme.Name == name);
        }
    }
}
