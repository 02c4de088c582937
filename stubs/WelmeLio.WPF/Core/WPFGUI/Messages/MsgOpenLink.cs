// Replacement for the framework's open-link message (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>Asks the host to open a web link in the browser.</summary>
    public class MsgOpenLink
    {
        public MsgOpenLink(string link)
        {
            Link = link;
        }

        public string Link { get; }
    }
}
