// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>
    /// The ordered rows of a table or view.
    /// </summary>
    public interface IRowCollection : IEnumerable<Row>
    {
        /// <summary>Raised after rows are added, taken out or reordered.</summary>
        event RowChangeEventHandler RowChange;

        /// <summary>Raised after a loaded block of rows is appended.</summary>
        event RowBlockChangeEventHandler RowBlockChange;

        int Count { get; }

        Row this[int index] { get; }

        bool IsIndexInRange(int index);
    }
}
