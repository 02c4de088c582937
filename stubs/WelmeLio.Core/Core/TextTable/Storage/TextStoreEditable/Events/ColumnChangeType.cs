// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events
{
    /// <summary>
    /// What changed in a column collection. The store raises Insert, Append, Remove, Move, Change
    /// and All; the other names are kinds the callers listen for under their own spelling.
    /// </summary>
    public enum ColumnChangeType
    {
        All,
        Insert,
        Append,
        Remove,
        Move,
        Change,
        Clear,
        Add,
        Added,
        Adding,
        Cleared,
        Clearing,
        ColumnAdd,
        ColumnPropertyChanged,
        ColumnRemove,
        ColumnTableCleared,
        ColumnsNew,
        ColumnsReordered,
        ElementChange,
        HeaderChange,
        Index,
        Inserted,
        Inserting,
        Modified,
        Name,
        PropertyChange,
        PropertyChanged,
        RemoveAll,
        Removed,
        Removing,
        Reset,
        Sorted,
        Status,
        Type,
        UpdatedAll,
        Value,
        Width,
    }
}
