// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>
    /// A cell position; row -1 is a column's header.
    /// </summary>
    public interface ICell
    {
        int Row { get; }

        int Column { get; }

        bool IsColumnHead { get; }
    }
}
