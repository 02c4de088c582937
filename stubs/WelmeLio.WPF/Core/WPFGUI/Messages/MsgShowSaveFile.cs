// Replacement for the framework's save-file dialog message (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the host to show the save-file dialog; Proceed is set when the user chose a file.</summary>
    public class MsgShowSaveFile
    {
        public string Title { get; set; } = string.Empty;

        public string Filter { get; set; } = string.Empty;

        public string InitialDirectory { get; set; } = string.Empty;

        /// <summary>The chosen file (and, before the dialog, the file to suggest).</summary>
        public string FileName { get; set; } = string.Empty;

        public bool Proceed { get; set; }
    }
}
