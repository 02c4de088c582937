/*
 * Reference point for placing a column, used together with an offset.
 */
namespace DataEdit.Engine.Document.DocumentViewRecord.Constant
{
    public enum ColumnPosition
    {
        Source,
        Layout,
        Start,
        End
    }
}
