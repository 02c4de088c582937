/*
 * Which row, if any, to keep: none, the first or the last.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum RowPreservation
    {
        None,
        First,
        Last
    }
}
