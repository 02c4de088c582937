// Replacement for the framework's check-network message (WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork.Messages); called members only.
namespace WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork.Messages
{
    /// <summary>Asks the host to check the connection to the online services (showing the result when Interactive).</summary>
    public class MsgShowCheckNetwork
    {
        public MsgShowCheckNetwork(bool interactive)
        {
            Interactive = interactive;
        }

        public bool Interactive { get; }
    }
}
