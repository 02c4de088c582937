// Replacement for the framework's tab control (WelmeLio.Core.WPFGUI.Controls); called members only.
using System.Windows.Controls;

namespace WelmeLio.Core.WPFGUI.Controls
{
    /// <summary>
    /// The tab control of the editor's pages and activity panels: a TabControl showing the items it is
    /// bound to, one tab each.
    /// </summary>
    public class TabControlEx : TabControl
    {
    }
}
