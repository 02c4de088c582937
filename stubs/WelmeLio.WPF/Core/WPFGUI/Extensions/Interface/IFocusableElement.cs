// Replacement for the framework's focus contract (WelmeLio.Core.WPFGUI); called members only.
namespace WelmeLio.Core.WPFGUI.Extensions.Interface
{
    /// <summary>A control that puts the keyboard focus on its main element when asked.</summary>
    public interface IFocusableElement
    {
        void UpdateFocus();
    }
}
