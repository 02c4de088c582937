// Replacement for the framework's stored-column list contract (WelmeLio.Core.TextTable); called members only.
using System.Collections;

namespace WelmeLio.Core.TextTable.Storage.Shared.Interface
{
    /// <summary>
    /// The ordered columns of a stored table.
    /// </summary>
    public interface IDataColumnCollection : IEnumerable
    {
        int Count { get; }

        IDataColumn this[int index] { get; }
    }
}
