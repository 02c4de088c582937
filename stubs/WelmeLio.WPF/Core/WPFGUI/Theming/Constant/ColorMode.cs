// Replacement for the framework's colour-mode setting (WelmeLio.Core.WPFGUI); called members only.
namespace WelmeLio.Core.WPFGUI.Theming.Constant
{
    /// <summary>Light, dark, or following the Windows setting.</summary>
    public enum ColorMode
    {
        System,
        FollowWindows = System,
        Light,
        Dark
    }
}
