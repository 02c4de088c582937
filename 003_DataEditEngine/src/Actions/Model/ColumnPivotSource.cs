using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.Actions.Model
{
    /// <summary>
    /// Pairs a string tag with a table column.
    /// </summary>
    public class ColumnPivotSource
    {
        public string Tag { get; set; }
        public Column Column { get; set; }
    }
}
