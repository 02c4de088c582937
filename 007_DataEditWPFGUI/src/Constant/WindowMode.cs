/*
 * How the window manager handles document windows: one document, or several as tabs.
 */
namespace DataEdit.WPFGUI.Constant
{
    public enum WindowMode
    {
        SingleDocument,
        MultiDocument
    }
}
