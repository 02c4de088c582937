// Replacement for the framework's choose-font message (WelmeLio.Core.WPFGUI.Messages); called members only.
using WelmeLio.Core.WPFGUI.FontManagment.Model;

namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the host to let the user choose a font; Proceed is set when one was chosen.</summary>
    public class MsgShowChooseFont
    {
        public string Title { get; set; } = string.Empty;

        /// <summary>The chosen font (and, before the dialog, the font to start from).</summary>
        public FontInfo FontInfo { get; set; }

        public bool Proceed { get; set; }
    }
}
