// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events
{
    /// <summary>
    /// What changed in a column collection. The store raises Insert, Remove, Move, Change and All;
    /// the names set equal to one of these are that change under a listener's own spelling, the
    /// other names are kinds listeners list that the store never raises.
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
        Adding,
        Cleared,
        Clearing,
        ColumnsNew,
        Inserting,
        PropertyChange,
        RemoveAll,
        Reset,
        Sorted,
        Status,
        Type,
        Value,
        Width,
        Inserted = Insert,
        Added = Insert,
        ColumnAdd = Insert,
        Removed = Remove,
        Removing = Remove,
        ColumnRemove = Remove,
        Name = Change,
        Modified = Change,
        ElementChange = Change,
        HeaderChange = Change,
        Index = Change,
        PropertyChanged = Change,
        ColumnPropertyChanged = Change,
        ColumnsReordered = Move,
        UpdatedAll = All,
        ColumnTableCleared = All,
    }
}
