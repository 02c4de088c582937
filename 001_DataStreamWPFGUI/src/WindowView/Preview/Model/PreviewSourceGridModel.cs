/*
 * Presents a staging table in a text grid. Row and column counts come from the table, or are zero
 * when none is set. Each presenter callback fills in IDs, header names and cell text by index.
 * Assigning a different table to DataSource triggers NotifyRefresh so the grid re-reads it.
 */
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Extensions;
using WelmeLio.Core.WPFGUI.Areas.Confirmation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataStream.WPFGUI.WindowView.Preview.Model
{
    public class PreviewSourceGridModel : TextGridModelSimple
    {
        private StageTable _dataSource;

        public StageTable DataSource
        {
            get { return _dataSource; }
            set
            {
                if (!Equals(_dataSource, value))
                {
                    _dataSource = value;
                    // The equality check avoids a refresh when the same table is assigned again.
                    NotifyRefresh();
                }
            }
        }

        public override int ColumnCount => _dataSource?.Columns.Count ?? 0;

        public override int RowCount => _dataSource?.Rows.Count ?? 0;

        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            // Read into a local once, so the whole call works against one table even if DataSource
            // is replaced meanwhile.
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }
        }

        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }


            // An out-of-range column index leaves the presenter as it was.
            if (dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                var column = dataSource.Columns[presenter.Column]; ;

                presenter.ColumnID = column.ID;
                presenter.ColumnName = column.Name;
            }
        }

        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }

            // Measurement passes are handed to the base presenter and skip the row ID lookup.
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                base.PresentRowHeader(presenter);
                return;
            }

            if (dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                var row = dataSource.Rows[presenter.Row];

                presenter.RowID = row.ID;
            }
        }

        public override void PresentCell(CellPresenterCellSimple presenter)
        {
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }

            {
                int intRow = presenter.Row;
                int intCol = presenter.Column;

                if (dataSource.Rows.IsIndexInRange(presenter.Row))
                {
                    var row = dataSource.Rows[intRow];
                    var column = dataSource.Columns[intCol];

                    presenter.ColumnID = column.ID;
                    presenter.RowID = row.ID;
                    // The cell text is looked up by indexing the row with the column object, not
                    // with a column number.
                    presenter.CellText = row[column];
                }
            }
        }
    }
}
