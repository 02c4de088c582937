/*
 * Block panel in use on a document page; None means no block panel is shown.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Constants
{
    public enum BlockPanelType
    {
        None,
        CellMoveOver,
        CellMoveThrough,
        CellRotate,
        CellShift,
        ColumnMove,
        ColumnViewMove,
        RowMove
    }
}
