// Replacement for the framework's stored-column contract (WelmeLio.Core.TextTable); called members only.
namespace WelmeLio.Core.TextTable.Storage.Shared.Interface
{
    /// <summary>
    /// A column of a stored table, read by row readers as an IColumnEx.
    /// </summary>
    public interface IDataColumn : IColumnEx
    {
    }
}
