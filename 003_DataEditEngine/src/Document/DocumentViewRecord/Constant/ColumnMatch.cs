/*
 * Whether the comparison must succeed or fail to select a column.
 */
namespace DataEdit.Engine.Document.DocumentViewRecord.Constant
{ 
    public enum ColumnMatch
    {
        Does,
        DoesNot
    }
}
