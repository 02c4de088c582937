/*
 * How a schema edit fills a column: nothing, a copy, or a value.
 */
namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.Constant
{
    public enum ColumnFill
    {
        Nothing,
        Copy,
        Value
    }
}
