// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>
    /// The ordered columns of a table or view.
    /// </summary>
    public interface IColumnCollection : IEnumerable<Column>
    {
        /// <summary>Raised after the columns change.</summary>
        event ColumnChangeEventHandler ColumnChange;

        int Count { get; }

        Column this[int index] { get; }

        /// <summary>The column with the name (exact, else ignoring case); null when none.</summary>
        Column this[string name] { get; }

        int IndexOf(Column column);

        bool IsIndexInRange(int index);

        Column FindID(uint id);

        /// <summary>Index of the first column with the name (case-insensitive), -1 when none.</summary>
        int FindByName(string name);
    }
}
