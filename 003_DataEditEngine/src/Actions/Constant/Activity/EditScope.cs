/*
 * Whether an edit applies to the whole document or the selection.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum EditScope
    {
        Document,
        Selection
    }
}
