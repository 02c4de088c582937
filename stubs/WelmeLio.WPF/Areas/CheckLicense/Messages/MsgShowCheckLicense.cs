// Replacement for the framework's check-licence message (WelmeLio.ApplicationCore.WPF.Areas.CheckLicense.Messages); called members only.
namespace WelmeLio.ApplicationCore.WPF.Areas.CheckLicense.Messages
{
    /// <summary>Asks the host to check the licence (showing the result when Interactive).</summary>
    public class MsgShowCheckLicense
    {
        public MsgShowCheckLicense(bool interactive)
        {
            Interactive = interactive;
        }

        public bool Interactive { get; }
    }
}
