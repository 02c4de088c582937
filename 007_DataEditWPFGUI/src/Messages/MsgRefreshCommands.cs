/*
 * Carries no data, so the message type alone is the signal.
 */
namespace DataEdit.WPFGUI.Messages
{
    public class MsgRefreshCommands
    {
        public MsgRefreshCommands()
        {
        }
    }
}
