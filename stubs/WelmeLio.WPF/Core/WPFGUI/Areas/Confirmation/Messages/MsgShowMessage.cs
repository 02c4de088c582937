// Replacement for the framework's show-message message (WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages
{
    /// <summary>Asks the host to show a message to the user (Name is the caption).</summary>
    public class MsgShowMessage
    {
        public string Name { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        public Constant.MessageIconType IconType { get; set; } = Constant.MessageIconType.Information;

        /// <summary>Set once the user acknowledged the message.</summary>
        public bool Proceed { get; set; }
    }
}
