// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events
{
    public delegate void ColumnChangeEventHandler(IColumnCollection sender, ColumnChangeEventArgs args);

    public delegate void RowChangeEventHandler(IRowCollection sender, RowChangeEventArgs args);

    public delegate void RowBlockChangeEventHandler(IRowCollection sender, RowBlockChangeEventArgs args);

    /// <summary>A change of a column collection; Index is the column's place (-1 when many).</summary>
    public class ColumnChangeEventArgs : EventArgs
    {
        public ColumnChangeEventArgs(ColumnChangeType change, int index)
        {
            Change = change;
            Index = index;
        }

        public ColumnChangeType Change { get; }

        public int Index { get; }
    }

    /// <summary>A change of a row list; Index and Count give the rows (Index -1 when many).</summary>
    public class RowChangeEventArgs : EventArgs
    {
        public RowChangeEventArgs(RowChangeType change, int index, int count)
        {
            Change = change;
            Index = index;
            Count = count;
        }

        public RowChangeType Change { get; }

        public int Index { get; }

        public int Count { get; }
    }

    /// <summary>A block of rows added to a row list.</summary>
    public class RowBlockChangeEventArgs : EventArgs
    {
        public RowBlockChangeEventArgs(RowBlockChangeType change, int index, int count)
        {
            Change = change;
            Index = index;
            Count = count;
        }

        public RowBlockChangeType Change { get; }

        public int Index { get; }

        public int Count { get; }
    }
}
