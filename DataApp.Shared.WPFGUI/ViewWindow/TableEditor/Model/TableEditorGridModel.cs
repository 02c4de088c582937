/*
 * Adapts a table to the grid: column and row counts, header text and cell text are read from the
 * table, and a committed edit is written back to it. Headers, cells and commits that fall outside
 * the table are skipped. Replacing the table or committing an edit calls NotifyRefresh so the grid
 * redraws.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Model
{
    /// <summary>
    /// Shows a table's columns and rows in a grid, and writes a committed cell edit into the table.
    /// </summary>
    public class TableEditorGridModel : TextGridModelSimple
    {
        private Table _dataSource;

        public Table DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                NotifyRefresh();
            }
        }

        /// <summary>
        /// With no table the grid has no columns or rows.
        /// </summary>
        public override int ColumnCount => _dataSource?.Columns.Count ?? 0;

        public override int RowCount => _dataSource?.Rows.Count ?? 0;

        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            // A header past the last column leaves the presenter unchanged.
            if (_dataSource != null && presenter.Column < _dataSource.Columns.Count)
            {
                presenter.ColumnName = _dataSource.Columns[presenter.Column].Name;
            }
        }

        public override void PresentCell(CellPresenterCellSimple presenter)
        {
            if (_dataSource != null && _dataSource.Rows.IsIndexInRange(presenter.Row) && presenter.Column < _dataSource.Columns.Count)
            {
                presenter.CellText = _dataSource.Rows[presenter.Row][presenter.Column];
            }
        }

        public override string BeginCellEdit(ITextGridView view, int row, int column)
        {
            base.BeginCellEdit(view, row, column);
            // The edit starts from the cell's current text, or from an empty string when there is
            // no table or the row is out of range.
            return _dataSource != null && _dataSource.Rows.IsIndexInRange(row) ? _dataSource.Rows[row][column] : string.Empty;
        }

        public override void CommitCellEdit(ITextGridView view, int row, int column, string value)
        {
            base.CommitCellEdit(view, row, column, value);
            // An edit outside the table is dropped; one inside is stored and followed by a refresh
            // so the grid shows the stored value.
            if (_dataSource != null && _dataSource.Rows.IsIndexInRange(row) && column < _dataSource.Columns.Count)
            {
                _dataSource.Rows[row][column] = value;
                NotifyRefresh();
            }
        }
    }
}
