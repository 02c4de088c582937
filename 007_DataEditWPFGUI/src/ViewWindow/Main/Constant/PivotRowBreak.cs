/*
 * How pivot output breaks rows: none, blank row, cell value or row count.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Constant
{
    public enum PivotRowBreak
    {
        No_Break,
        Blank_Row,
        Cell_Value,
        Row_Count
    }
}
