// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>
    /// Rows and columns written out by a target, in order.
    /// </summary>
    public interface IReportSource
    {
        ColumnCollection Columns { get; }

        RowCollection Rows { get; }
    }
}
