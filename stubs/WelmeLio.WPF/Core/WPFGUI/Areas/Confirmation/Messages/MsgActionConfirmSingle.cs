// Replacement for the framework's confirmation message (WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages
{
    /// <summary>
    /// Asks the user to confirm an action (Name is the caption): Proceed for yes, neither for no,
    /// Cancelled for cancel (offered with ShowCancel).
    /// </summary>
    public class MsgActionConfirmSingle
    {
        public string Name { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        public Constant.MessageIconType IconType { get; set; } = Constant.MessageIconType.Information;

        public bool ShowCancel { get; set; }

        public bool Proceed { get; set; }

        public bool Cancelled { get; set; }
    }
}
