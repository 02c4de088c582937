/*
 * What a selection covers: everything, nothing, a cell, a column or a row.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum SelectionScope
    {
        All,
        None,
        Cell,
        Column,
        Row
    }
}
