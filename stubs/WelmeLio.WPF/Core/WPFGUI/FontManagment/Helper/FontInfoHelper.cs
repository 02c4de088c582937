// Replacement for the framework's font description helper (WelmeLio.Core.WPFGUI.FontManagment.Helper); called members only.
using System.Globalization;
using WelmeLio.Core.WPFGUI.FontManagment.Model;

namespace WelmeLio.Core.WPFGUI.FontManagment.Helper
{
    public static class FontInfoHelper
    {
        /// <summary>The font as the options show it, e.g. "Calibri, 11pt"; empty for none.</summary>
        public static string ToDescription(FontInfo font)
        {
            if (font == null)
            {
                return string.Empty;
            }
            return (font.Family?.Source ?? string.Empty) + ", " + font.Size.ToString("0.#", CultureInfo.CurrentCulture) + "pt";
        }
    }
}
