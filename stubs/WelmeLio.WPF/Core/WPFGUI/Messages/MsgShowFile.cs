// Replacement for the framework's show-file message (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the host to show a file in the file explorer (selected in its folder).</summary>
    public class MsgShowFile
    {
        public MsgShowFile(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }
}
