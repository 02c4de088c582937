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

        /// <summary>The text of a row's cell in a column (matched by ID for another table's column).</summary>
        string this[WelmeLio.Core.TextTable.Storage.Shared.Interface.ITextRow row, WelmeLio.Core.TextTable.Storage.Shared.Interface.IColumnEx column] { get; }
    }
}
