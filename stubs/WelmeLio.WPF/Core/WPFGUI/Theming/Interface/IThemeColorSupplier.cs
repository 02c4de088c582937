// Replacement for the framework's theme-colour contract (WelmeLio.Core.WPFGUI); called members only.
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.Theming.Interface
{
    /// <summary>Gives the colours of the applied theme by name (e.g. "Background", "Foreground", "Gray.S05").</summary>
    public interface IThemeColorSupplier
    {
        bool DarkMode { get; }

        Color? GetThemeColor(string name);
    }
}
