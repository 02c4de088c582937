// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>
    /// The ordered rows of a table or view.
    /// </summary>
    public interface IRowCollection : IEnumerable<Row>
    {
        int Count { get; }

        Row this[int index] { get; }

        bool IsIndexInRange(int index);
    }
}
