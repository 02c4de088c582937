/*
 * Pivot header option: no header, or a header taken from a column.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Constant
{
    public enum PivotHeader
    {
        None,
        From_Column
    }
}
