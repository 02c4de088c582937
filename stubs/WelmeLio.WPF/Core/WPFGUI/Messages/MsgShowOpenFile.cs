// Replacement for the framework's open-file dialog message (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the host to show the open-file dialog; Proceed is set when the user chose a file.</summary>
    public class MsgShowOpenFile
    {
        public string Title { get; set; } = string.Empty;

        /// <summary>The dialog filter, e.g. "CSV Files|*.csv|All Files|*.*".</summary>
        public string Filter { get; set; } = string.Empty;

        public string InitialDirectory { get; set; } = string.Empty;

        public bool Multiselect { get; set; }

        /// <summary>The chosen file (and, before the dialog, the file to suggest).</summary>
        public string FileName { get; set; } = string.Empty;

        /// <summary>Every chosen file, when Multiselect is set.</summary>
        public string[] FileNames { get; set; } = new string[0];

        public bool Proceed { get; set; }
    }
}
