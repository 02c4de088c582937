// Replacement for the framework's check-version message (WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages); called members only.
namespace WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages
{
    /// <summary>Asks the host to check for a newer version; Success is set when one is ready to install.</summary>
    public class MsgShowCheckVersion
    {
        public bool? Success { get; set; }
    }
}
