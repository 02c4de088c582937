// Plain stand-in for the Fluent ribbon controls (no served package): the window that hosts a ribbon.
using System.Windows;

namespace Fluent
{
    /// <summary>
    /// A plain window; the ribbon is laid out by the window's own content.
    /// </summary>
    public class RibbonWindow : Window
    {
    }
}
