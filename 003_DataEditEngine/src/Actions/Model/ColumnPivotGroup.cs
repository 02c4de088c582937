/*
 * A named group of ColumnPivotSource entries, each pairing a tag with a column.
 */
namespace DataEdit.Engine.Actions.Model
{
    public class ColumnPivotGroup
    {
        public string Name { get; set; }
        public ColumnPivotSource[] Sources { get; set; }
    }
}
