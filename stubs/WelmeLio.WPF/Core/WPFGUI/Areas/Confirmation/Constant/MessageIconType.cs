// Replacement for the framework's message-icon constant (WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant); called members only.
namespace WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant
{
    /// <summary>The icon a message box shows.</summary>
    public enum MessageIconType
    {
        Information,
        Warning,
        Error
    }
}
