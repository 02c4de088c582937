/*
 * Sub panel a page container shows; None shows no sub panel.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Constants
{
    public enum SubPanelType
    {
        None,
        DataView,
        ViewLayout,
        CellView,
        CommandList,
        DocumentProperties
    }
}
