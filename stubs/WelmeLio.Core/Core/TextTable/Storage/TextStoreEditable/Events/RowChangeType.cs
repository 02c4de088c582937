// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events
{
    /// <summary>
    /// What changed in a row list. The store raises Append, Insert, Items and Clear; the other
    /// names are kinds the callers listen for under their own spelling.
    /// </summary>
    public enum RowChangeType
    {
        Items,
        Append,
        Insert,
        Clear,
        RowAdd,
        RowRemove,
        RowTableCleared,
        RowsNew,
    }

    /// <summary>
    /// What changed in a row list by blocks. The store raises Append when a loaded block is added.
    /// </summary>
    public enum RowBlockChangeType
    {
        Append,
        BlockAppended,
    }
}
