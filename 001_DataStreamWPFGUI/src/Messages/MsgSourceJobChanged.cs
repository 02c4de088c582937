/*
 * Message with no data; its type alone signals the change.
 */
namespace DataStream.WPFGUI.Messages;

public class MsgSourceJobChanged
{
	public MsgSourceJobChanged() { }
}
