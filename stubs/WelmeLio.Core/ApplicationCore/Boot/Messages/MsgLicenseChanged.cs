// Replacement for the framework's licence-change message (WelmeLio.ApplicationCore.Boot); called members only.
namespace WelmeLio.ApplicationCore.Boot.Messages
{
    /// <summary>Sent on the application mediator when the licence state changes.</summary>
    public class MsgLicenseChanged
    {
    }
}
