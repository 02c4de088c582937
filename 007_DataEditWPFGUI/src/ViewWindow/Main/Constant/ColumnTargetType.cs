/*
 * Chooses between a new column and an existing column as target.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Constant
{
    public enum ColumnTargetType
    {
        New,
        Existing
    }
}
