// Replacement for the framework's stored-column list contract (WelmeLio.Core.TextTable); called members only.
namespace WelmeLio.Core.TextTable.Storage.Shared.Interface
{
    /// <summary>
    /// The ordered columns of a stored table.
    /// </summary>
    public interface IDataColumnCollection
    {
        int Count { get; }

        IDataColumn this[int index] { get; }
    }
}
