// Replacement for the framework's choose-folder dialog message (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the host to let the user choose a folder; Proceed is set when one was chosen.</summary>
    public class MsgShowOpenFolder
    {
        public string Description { get; set; } = string.Empty;

        /// <summary>The chosen folder (and, before the dialog, the folder to start in).</summary>
        public string SelectedPath { get; set; } = string.Empty;

        public bool ShowNewFolderButton { get; set; } = true;

        public bool Proceed { get; set; }
    }
}
