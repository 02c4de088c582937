/*
 * Message object carrying a single Open flag for the preview.
 */
namespace DataStream.WPFGUI.Messages;

public class MsgShowPreview
{
	public bool Open { get; set; }

	public MsgShowPreview() { }
}
