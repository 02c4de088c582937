// Replacement for the framework's manage-licences message (WelmeLio.ApplicationCore.WPF.Areas.ManageLicense.Messages); called members only.
namespace WelmeLio.ApplicationCore.WPF.Areas.ManageLicense.Messages
{
    /// <summary>Asks the host to show the licences held on this computer.</summary>
    public class MsgShowManageLicenses
    {
    }
}
