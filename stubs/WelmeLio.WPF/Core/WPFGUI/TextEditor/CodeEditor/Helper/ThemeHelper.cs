// Replacement for the framework's editor theming helper (WelmeLio.Core.WPFGUI.TextEditor); called members only.
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Highlighting;

namespace WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper
{
    /// <summary>Gives a text editor the theme's colours.</summary>
    public static class ThemeHelper
    {
        /// <summary>Sets the editor's background, text and border colours (gray: the border).</summary>
        public static void ApplyTheme(ICSharpCode.AvalonEdit.TextEditor editor, bool darkMode, Color background, Color foreground, Color gray)
        {
            if (editor == null)
            {
                return;
            }
            editor.Background = new SolidColorBrush(background);
            editor.Foreground = new SolidColorBrush(foreground);
            editor.BorderBrush = new SolidColorBrush(gray);
        }

        /// <summary>The highlighting for a dark background; the stand-in editor draws no highlighting colours, so it is the same definition.</summary>
        public static IHighlightingDefinition InvertHighlightColors(IHighlightingDefinition highlight)
        {
            return highlight;
        }
    }
}
