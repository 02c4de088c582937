// Replacement for the framework's window-area constant (WelmeLio.Core.WPFGUI.Messages); called members only.
namespace WelmeLio.Core.WPFGUI.Messages
{
    /// <summary>The part of a window a message is meant for.</summary>
    public enum ZoneArea
    {
        Any,
        Main,
        Panel
    }
}
