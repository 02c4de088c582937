/*
 * Feeds a text grid from a View: the column and row counts come from the view, and each Present
 * override fills the presenter with IDs, names and text for the index it asks about. The
 * constructor adds multi-line effects for column headers and cells in the scheme's multiline
 * colour. That scheme comes from the located visual service when it is a DataEditAppVisualService,
 * and is otherwise created fresh. Assigning a different DataSource calls NotifyRefresh so the grid
 * redraws. With no source both counts are 0 and every presenter is left as it came.
 */
using System.Windows;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.AppSettings;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.StatusManager;
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Serialisation.Settings;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Worksheet;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools.Model;

public class FillLookupGridModel : TextGridModelSimple
{
    private View _dataSource;

    public FillLookupGridModel()
    {
        // The `as` cast gives null for any other service type, which sends the next line to the
        // fallback scheme.
        var visualServise = ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;

        var scheme = visualServise?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();

        ColumnHeaderEffects.Add(new MultiLineEffectColumn(scheme.MultilineTextColor));
        CellEffects.Add(new MultiLineEffectCell(scheme.MultilineTextColor));
    }

    public View DataSource
    {
        get => _dataSource;
        set
        {
            // Assigning the same source again skips NotifyRefresh, so no redundant redraw is
            // requested.
            if (!Equals(_dataSource, value))
            {
                _dataSource = value;
                NotifyRefresh();
            }
        }
    }

    public override int ColumnCount => _dataSource?.Columns.Count ?? 0;

    public override int RowCount => _dataSource?.Rows.Count ?? 0;

    /// <summary>
    /// The grid header presenter is deliberately left unchanged.
    /// </summary>
    public override void PresentGridHeader(CellPresenterGridHeader presenter)
    {
    }

    public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
    {
        if (_dataSource == null) return;

        // Out-of-range column indexes leave the presenter untouched.
        if (_dataSource.Columns.IsIndexInRange(presenter.Column))
        {
            var col = _dataSource.Columns[presenter.Column];

            presenter.ColumnID = col.ID;
            presenter.ColumnName = col.Name;

            // Any column type other than Plain clears LeftAlign. Plain columns keep the
            // presenter's own alignment.
            if (col.ColumnType != TextType.Plain)
            {
                presenter.LeftAlign = false;
            }
        }
    }

    public override void PresentRowHeader(CellPresenterRowHeader presenter)
    {
        if (_dataSource == null) return;

        // Measurement passes go to the base implementation and skip the row ID lookup.
        if (presenter.CellStatus.IsMeasurement())
        {
            base.PresentRowHeader(presenter);
            return;
        }

        if (_dataSource.Rows.IsIndexInRange(presenter.Row))
        {
            var row = _dataSource.Rows[presenter.Row];
            presenter.RowID = row.ID;
        }
    }

    public override void PresentCell(CellPresenterCellSimple presenter)
    {
        if (_dataSource == null) return;

        var row = presenter.Row;
        var col = presenter.Column;

        // Only the row index is range-checked before the column is looked up by index.
        if (_dataSource.Rows.IsIndexInRange(presenter.Row))
        {
            var rowData = _dataSource.Rows[row];
            var colData = _dataSource.Columns[col];

            presenter.ColumnID = colData.ID;
            presenter.RowID = rowData.ID;

            // The cell text is read by indexing the row with the column object, not with its
            // position.
            presenter.CellText = rowData[colData];

            if (colData.ColumnType != TextType.Plain)
            {
                presenter.LeftAlign = false;
            }
        }
    }
}
