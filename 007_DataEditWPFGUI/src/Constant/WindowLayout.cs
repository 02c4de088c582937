/*
 * Names the two window layouts the GUI can use: a ribbon or a menu.
 */
namespace DataEdit.WPFGUI.Constant
{
    public enum WindowLayout
    {
        Ribbon,
        Menu
    }
}
