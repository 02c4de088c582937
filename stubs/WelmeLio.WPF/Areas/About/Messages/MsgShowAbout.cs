// Replacement for the framework's about message (WelmeLio.ApplicationCore.WPF.Areas.About.Messages); called members only.
namespace WelmeLio.ApplicationCore.WPF.Areas.About.Messages
{
    /// <summary>Asks the host to show the program's about text.</summary>
    public class MsgShowAbout
    {
    }
}
