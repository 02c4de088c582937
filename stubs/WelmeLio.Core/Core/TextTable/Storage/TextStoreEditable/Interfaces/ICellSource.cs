// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>
    /// Cells by row and column index: a table or a view.
    /// </summary>
    public interface ICellSource
    {
        ColumnCollection Columns { get; }

        RowCollection Rows { get; }

        string this[int row, int column] { get; }
    }
}
