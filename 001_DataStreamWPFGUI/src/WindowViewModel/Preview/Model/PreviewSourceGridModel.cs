/*
 * Shows a StageTable in a text grid. The grid reads the row and column counts, then asks this
 * model to fill presenters for headers and cells by index. While no table is set, the counts fall
 * back to zero and every present method returns early, so the grid is empty. Assigning a different
 * table triggers a refresh so the grid reads everything again.
 */
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.TextTable.Storage.Shared.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;

namespace DataStream.WPFGUI.WindowViewModel.Preview.Model;

public class PreviewSourceGridModel : TextGridModelSimple
{
    #region Fields

    private StageTable _dataSource;

    #endregion

    #region Properties

    public StageTable DataSource
    {
        get => _dataSource;
        set
        {
            // Assigning a table that Equals the current one causes no refresh.
            if (!Equals(_dataSource, value))
            {
                _dataSource = value;
                NotifyRefresh();
            }
        }
    }

    #endregion

    #region TextGridModelSimple

    public override int ColumnCount => _dataSource?.Columns.Count ?? 0;

    public override int RowCount => _dataSource?.Rows.Count ?? 0;

    public override void PresentGridHeader(CellPresenterGridHeader presenter)
    {
        _ = _dataSource;
    }

    public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
    {
        if (_dataSource is null)
            return;

        // A column index out of range leaves the presenter untouched instead of throwing.
        if (_dataSource.Columns.IsIndexInRange(presenter.Column))
        {
            var col = _dataSource.Columns[presenter.Column];

            presenter.ColumnID = col.ID;
            presenter.ColumnName = col.Name;
        }
    }

    public override void PresentRowHeader(CellPresenterRowHeader presenter)
    {
        if (_dataSource is null)
            return;

        // During a measurement pass the base class handles the header; otherwise only the row's ID
        // is set.
        if (CellStateHelper.IsMeasurement(presenter.CellStatus))
        {
            base.PresentRowHeader(presenter);
        }
        else
        {
            if (_dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                var row = _dataSource.Rows[presenter.Row];

                presenter.RowID = row.ID;
            }
        }
    }

    public override void PresentCell(CellPresenterCellSimple presenter)
    {
        if (_dataSource is null)
            return;

        var row = presenter.Row;
        var column = presenter.Column;
        if (_dataSource.Rows.IsIndexInRange(presenter.Row))
        {
            var dataRow = _dataSource.Rows[row];
            var dataCol = _dataSource.Columns[column];

            presenter.ColumnID = dataCol.ID;
            presenter.RowID = dataRow.ID;
            // A null cell value gives null text instead of an exception.
            presenter.CellText = dataRow[dataCol]?.ToString();
        }
    }

    #endregion
}
