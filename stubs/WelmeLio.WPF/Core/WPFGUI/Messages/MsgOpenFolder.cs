// Replacement for the framework's open-folder message (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the host to open a folder in the file explorer.</summary>
    public class MsgOpenFolder
    {
        public MsgOpenFolder(string folderPath)
        {
            FolderPath = folderPath;
        }

        public string FolderPath { get; }
    }
}
