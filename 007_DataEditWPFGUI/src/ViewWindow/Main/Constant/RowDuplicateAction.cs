/*
 * Whether duplicated rows copy the source content or are left empty.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Constant
{
    public enum RowDuplicateAction
    {
        Copy_Source,
        Leave_Empty
    }
}
