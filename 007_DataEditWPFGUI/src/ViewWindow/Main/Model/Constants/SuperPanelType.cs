/*
 * Super panel a page container shows: none, or the navigation panel.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Constants
{
    public enum SuperPanelType
    {
        None,
        Navigation
    }
}
