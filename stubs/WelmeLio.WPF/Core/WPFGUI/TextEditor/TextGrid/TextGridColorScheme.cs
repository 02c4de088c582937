// Replacement for the framework's text-grid colour scheme (WelmeLio.Core.WPFGUI.TextEditor.TextGrid); called members only.
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid
{
    /// <summary>The colours a text grid draws with.</summary>
    public class TextGridColorScheme
    {
        public Color Background { get; set; } = Colors.White;

        public Color Foreground { get; set; } = Colors.Black;

        public Color HeaderBackground { get; set; } = Color.FromRgb(0xF0, 0xF0, 0xF0);

        public Color HeaderForeground { get; set; } = Colors.Black;

        public Color GridLine { get; set; } = Color.FromRgb(0xD8, 0xD8, 0xD8);

        public Color Selection { get; set; } = Color.FromRgb(0xCC, 0xE4, 0xF7);
    }
}
