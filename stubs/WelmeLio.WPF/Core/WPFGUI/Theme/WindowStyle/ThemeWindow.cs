// Replacement for the framework's themed window (WelmeLio.Core.WPFGUI); called members only.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Theme.WindowStyle
{
    /// <summary>
    /// The programs' window base: a plain Window that takes the theme's background and
    /// foreground brushes (set by the visual service) when they are present.
    /// </summary>
    public class ThemeWindow : Window
    {
        public ThemeWindow()
        {
            SetResourceReference(BackgroundProperty, "Brush.Background");
            SetResourceReference(ForegroundProperty, "Brush.Foreground");
        }
    }
}
