using System;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.Shared;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;

/// <summary>
/// Common model for GridView.
/// </summary>
public class GridViewModel : TextGridModelSimple
{
    #region Constructor

    public GridViewModel()
    {
        // If the visual service is absent or of another type, a default highlight scheme is
        // created so the scheme field is never null.
        var appVisual = ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;

        _gridSchemeHighlight = appVisual?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();

        // Add effect to column header.
        ColumnHeaderEffects.Add(new MultiLineEffectColumn(_gridSchemeHighlight.MultilineTextColor));

        // Add effect to cells.
        CellEffects.Add(new MultiLineEffectCell(_gridSchemeHighlight.MultilineTextColor));
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// The document view (IDocumentView) that is being displayed in this gridview.
    /// </summary>
    public IDocumentView? GridView
    {
        get => _gridView;
        set
        {
            if (!Equals(_gridView, value))
            {
                // If changing view we need to remove this model as the viewmodel for the old view.
                if (_gridView != null)
                {
                    // Clearing DataSource first unhooks the old view's row and column events and
                    // drops its width bridge before the new view is attached, so the grid never
                    // reacts to two sources.
                    DataSource = null;
                }

                // Set the new view.
                _gridView = value;

                // Set this model as the view model for the new view.
                if (_gridView != null)
                {
                    DataSource = _gridView?.DocumentView?.DataView;
                }
            }
        }
    }

    /// <summary>
    /// The object that is providing the actual data to being displayed.
    /// </summary>
    public View? DataSource
    {
        get => _dataSource;
        private set
        {
            // Reassigning the same view is a no-op, which keeps the handlers from being subscribed
            // twice.
            if (!Equals(_dataSource, value))
            {
                // Remove the grid view reference.
                if (_dataSource is not null)
                {
                    _gridViewWidthBridge = null;

                    // Unregister for events raised by the old source.
                    _dataSource.Columns.ColumnChange -= Columns_ColumnChange;
                    _dataSource.Rows.RowChange -= Rows_RowChange;
                    _dataSource.Rows.RowBlockChange -= Rows_RowBlockChange;
                }

                // Set the new view.
                _dataSource = value;

                // Add the grid view reference.
                if (_dataSource is not null)
                {
                    // Register for events raised by the new source.
                    _dataSource.Columns.ColumnChange += Columns_ColumnChange;
                    _dataSource.Rows.RowChange += Rows_RowChange;
                    _dataSource.Rows.RowBlockChange += Rows_RowBlockChange;

                    // The width bridge is built only after the handlers are hooked and is
                    // recreated on every source change, so widths always sync to the current
                    // source's columns.
                    _gridViewWidthBridge = new GridViewWidthBridge(this, _dataSource);
                }
            }
        }
    }

    /// <summary>
    /// With no source the grid reports zero columns and rows, so it draws nothing instead of
    /// failing.
    /// </summary>
    public override int ColumnCount => _dataSource?.Columns.Count ?? 0;

    public override int RowCount => _dataSource?.Rows.Count ?? 0;

    public int ColumnWidthChangeCount => _columnWidthChangeCount;

    #endregion

    #region Public Methods

    public override void AttachView(ITextGridView view)
    {
        // The base attach runs before the document view is told, so the view sees a fully attached
        // grid; detach runs in the reverse order for the same reason.
        base.AttachView(view);

        GridView?.OnViewAttached();
    }

    public override void DetachView(ITextGridView view)
    {
        GridView?.OnViewDetaching();

        base.DetachView(view);
    }

    /// <summary>
    /// This method is used so a page with editing model (GridViewModel) can reset the model to empty as its no longer in use.
    /// When a TextGrid is used for display we use a different model.
    /// This allow editing page to release all editing resources, even though they still hold on to there view.
    /// </summary>
    public void ResetView()
    {
        // Effects are cleared before the view and source are dropped, so no header or cell effect
        // remains after the editing resources are released.
        ClearAllEffects();

        // Setting GridView to null already clears DataSource; the second assignment also covers a
        // source that was set while no view was present.
        GridView = null;
        DataSource = null;
    }

    #endregion

    #region Override TextGridModelBase

    /// <summary>
    /// The grid is going to present a grid header cell. 
    /// By default the name of the cell will be "Header".
    /// </summary>
    /// <param name="presenter">The presenter to provide the cell with the details of the cell to be presented.</param>
    public override void PresentGridHeader(CellPresenterGridHeader presenter)
    {
        if (_dataSource is null)
        {
            return;
        }

        // The header icon and color appear only when the view's columns differ from the source's,
        // marking a filtered or rearranged view.
        if (_dataSource.ViewColumns.SourceDifferent)
        {
            presenter.IconImage = "table-column-eye-small";
            presenter.LeftAlign = false;

            presenter.BackgroundColor = _gridSchemeHighlight.ViewHeaderColor;
        }
    }

    /// <summary>
    /// The grid is going to present a column header cell. 
    /// By default the value of the cell will be a number indicating the column index.
    /// </summary>
    /// <param name="presenter">The presenter to provide the cell with the details of the cell to be presented.</param>
    public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
    {
        if (_dataSource is null)
        {
            return;
        }

        if (_dataSource.Columns.IsIndexInRange(presenter.Column))
        {
            // Set the column name.
            Column column = _dataSource.Columns[presenter.Column];

            presenter.ColumnID = column.ID;
            presenter.ColumnName = column.Name;
            presenter.ToolTipText = presenter.ColumnName;
            presenter.ToolTipVisibility = TooltipVisibilityMode.Short;

            // Columns with a known type are drawn right-aligned; only Unknown keeps the default
            // alignment.
            if (column.ColumnType != TextType.Unknown)
            {
                presenter.LeftAlign = false;
            }

            // Add a arrow if the column is part of the sort for this grid.
            RowSortProperty? sortProperty = _dataSource.Rows.Sort[column];
            // A column outside the sort has no sort property and so gets no arrow; a direction
            // other than ascending or descending also leaves it without one.
            if (sortProperty is not null)
            {
                switch (sortProperty.Direction)
                {
                    case SortDirection.Ascending:
                        presenter.SortImage = "triangle-up-filled-small";
                        break;
                    case SortDirection.Descending:
                        presenter.SortImage = "triangle-down-filled-small";
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The grid is going to present a Row header cell. 
    /// By default the value of the cell will be a number indicating the Row index in base 36.
    /// </summary>
    /// <param name="presenter">The presenter to provide the cell with the details of the cell to be presented.</param>
    public override void PresentRowHeader(CellPresenterRowHeader presenter)
    {
        if (_dataSource is null)
        {
            return;
        }

        // Check for cell status,   measuring cells don't need the details of the Row.
        if (CellStateHelper.IsMeasurement(presenter.CellStatus))
        {
            // Build an example row text so the column can be as wide as the content will be.
            if (_dataSource.Source.Rows.Count > 0)
            {
                // Row-header width is sized from the digit count of the largest source row number,
                // never less than 3 digits. Example: 12,345 source rows plus RowNumberOffset of 1
                // gives 12,346, Log10 floor 4, so 5 zeros; 40 rows gives 2 digits, so the minimum
                // of 3 applies.
                int maxLength = Math.Max(((int)Math.Floor(Math.Log10(_dataSource.Source.Rows.Count + RowNumberOffset))) + 1, 3); // Min length of 3 to account for header text.

                presenter.RowName = new string('0', maxLength);
            }
            else
            {
                // Minimum is 3.
                presenter.RowName = "000";
            }

            // The tooltip shows the view-based position plus RowNumberOffset, which can differ
            // from the source number painted in the header.
            if (_dataSource is ViewManual && _dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                presenter.ToolTipText = $"Row: {presenter.Row + RowNumberOffset}";
                presenter.ToolTipVisibility = TooltipVisibilityMode.Full;
            }

            return;
        }

        if (_dataSource.Rows.IsIndexInRange(presenter.Row))
        {
            Row row = _dataSource.Rows[presenter.Row];

            int index = presenter.Row;
            if (_dataSource is ViewManual)
            {
                // Update the the index to be that of the source, rather than the index in the view of the source.
                index = _dataSource.Source.Rows.GetIndex(row);

                presenter.TextColor = _gridSchemeHighlight.MultilineTextColor;
            }

            presenter.RowID = row.ID;

            presenter.RowName = (index + RowNumberOffset).ToString();
        }
    }

    /// <summary>
    /// The grid is going to present a standard cell. 
    /// By default the value of the cell will be the value base 36 of column and Row IDs.
    /// </summary>
    /// <param name="presenter">The presenter to provide the cell with the details of the cell to be presented.</param>
    public override void PresentCell(CellPresenterCellSimple presenter)
    {
        if (_dataSource is null)
        {
            return;
        }

        int row = presenter.Row;
        int column = presenter.Column;

        // Is the cell being requested in range for the current source.
        if (_dataSource.Columns.IsIndexInRange(column) && _dataSource.Rows.IsIndexInRange(row))
        {
            // Determine the column by index.
            Row currentRow = _dataSource.Rows[row];
            Column currentColumn = _dataSource.Columns[column];
            presenter.ColumnID = currentColumn.ID;
            presenter.RowID = currentRow.ID;

            presenter.CellText = currentRow[currentColumn];
            presenter.ToolTipText = presenter.CellText;
            presenter.ToolTipVisibility = TooltipVisibilityMode.Short;

            if (currentColumn.ColumnType != TextType.Unknown)
            {
                presenter.LeftAlign = false;
            }

            // Check for cell status,  measuring cells don't need the details.
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                return;
            }

            if (!string.IsNullOrEmpty(presenter.CellText))
            {
                // Check if cell is a link.
                string? processLink = ContentHelper.CheckForLink(presenter.CellText);
                // Only cells whose text holds a link get a click parameter; HandleCommand later
                // opens it on a double click.
                if (processLink != null)
                {
                    presenter.ClickParameter = processLink;
                }
            }
        }
    }

    public override string BeginColumnEdit(ITextGridView view, int column)
    {
        if (_dataSource is null)
        {
            return string.Empty;
        }

        if (!_dataSource.ContainsColumn(column))
        {
            // Can't edit what isn't there!
            return string.Empty;
        }

        // A column with no name yields an empty edit value instead of null.
        string editValue = _dataSource.Columns[column]?.Name!;
        editValue = string.IsNullOrEmpty(editValue) ? string.Empty : editValue;

        // A new header edit effect replaces any earlier reference; it follows the typed text
        // through EditingValueChanged until commit or cancel removes it.
        _columnEditEffect = new(this);

        ColumnHeaderEffects.Add(_columnEditEffect);
        _columnEditEffect.SelectText = editValue;

        return editValue;
    }

    public override void CancelColumnEdit(ITextGridView view, int column)
    {
        // The edit effect is removed before any early return, so a cancelled or rejected edit
        // never leaves highlighting behind.
        ColumnHeaderEffects.Remove<ColumnEditEffect>();
        _columnEditEffect = null;

        // A full repaint clears whatever the edit effect had drawn.
        InvalidateAll();
    }

    public override void CommitColumnEdit(ITextGridView view, int column, string? value)
    {
        ColumnHeaderEffects.Remove<ColumnEditEffect>();
        _columnEditEffect = null;

        if (_dataSource is null)
        {
            return;
        }

        // The column is checked again at commit, because the table can change while the edit is
        // open; an edit of a column that is gone is dropped.
        if (!_dataSource.ContainsColumn(column))
        {
            // Can't edit what isn't there!
            return;
        }

        if (GridView?.DocumentContainer is not null)
        {
            // The new name is passed as an action to the current document rather than written
            // here, so the change goes through the document's command handling.
            CmdActionEditColumnCommit actionEditColumn = new()
            {
                UpdateValue = value
            };

            GridView?.DocumentContainer?.DocumentCurrent?.ProcessCommandAction(actionEditColumn);
        }
    }

    public override string BeginCellEdit(ITextGridView view, int row, int column)
    {
        if (_dataSource is null)
        {
            return string.Empty;
        }

        if (!_dataSource.ContainsCell(row, column))
        {
            // Can't edit what isn't there!
            return string.Empty;
        }

        string editValue = _dataSource[row, column];
        editValue = string.IsNullOrEmpty(editValue) ? string.Empty : editValue;

        _cellEditEffect = new(this);

        CellEffects.Add(_cellEditEffect);
        _cellEditEffect.SelectText = editValue;

        return editValue;
    }

    public override void CancelCellEdit(ITextGridView view, int row, int column)
    {
        CellEffects.Remove<CellEditEffect>();
        _cellEditEffect = null;

        InvalidateAll();
    }

    public override void CommitCellEdit(ITextGridView view, int row, int column, string? value)
    {
        CellEffects.Remove<CellEditEffect>();
        _cellEditEffect = null;

        if (_dataSource is null)
        {
            return;
        }

        // The cell is checked again at commit for the same reason; an edit of a cell that is gone
        // is dropped silently.
        if (!_dataSource.ContainsCell(row, column))
        {
            // Can't edit what isn't there!
            return;
        }

        CmdActionEditCellCommit actionCellEdit = new();

        // Unlike the header commit, the new value is passed as an argument to
        // ProcessCommandAction, not stored on the action.
        GridView?.DocumentContainer?.DocumentCurrent?.ProcessCommandAction(actionCellEdit, value);
    }

    public override void EditingValueChanged(ITextGridView view)
    {
        if (_columnEditEffect != null)
        {
            _columnEditEffect.SelectText = view.EditingCellValue;
        }

        if (_cellEditEffect != null)
        {
            _cellEditEffect.SelectText = view.EditingCellValue;
        }
    }

    public override void ColumnWidthChanged(int column, double newColumnWidth)
    {
        // The counter goes up on every width change, including ones for columns out of range or
        // with no source.
        _columnWidthChangeCount++;

        if (_dataSource is null || !_dataSource.Columns.IsIndexInRange(column))
        {
            return;
        }

        // The pixel width is truncated to a whole number before it is synced to the view.
        _gridViewWidthBridge?.SyncViewWidth(_dataSource.Columns[column], (int)newColumnWidth);
    }

    public override void HandleCommand(ITextGridView view, CommandAction commandAction, WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.Cell address, object? commandParameter, ref bool handled)
    {
        // Use Ctrl Down or Up to command sorting actions.
        if (commandAction.HasFlag(CommandAction.SortDownUp))
        {
            if (address.IsColumnHead)
            {
                // Request a column sort change.
                CmdActionSortView sortAction = new()
                {
                    ColumnIndex = address.Column,
                    AddColumn = commandAction.HasFlag(CommandAction.Add)
                };

                GridView?.DocumentContainer?.DocumentCurrent?.ProcessCommandAction(sortAction);
                handled = true;
            }

            // A sort command on a row header opens the per-row page instead of sorting.
            if (address.IsRowHead)
            {
                GridView?.DocumentContainer?.PagePerRow_Show(show: true);
                handled = true;
            }
        }

        // DoubleClick is compared exactly, so a double click combined with other flags does not
        // open a link.
        if (commandAction == CommandAction.DoubleClick)
        {
            if (address.IsCell)
            {
                if (commandParameter is string link)
                {
                    // The link comes from the ClickParameter set in PresentCell, so only cells
                    // detected as links react.
                    ZoneApplication.Current.Mediator.SendOne<MsgOpenLink>(this, new MsgOpenLink(link));

                    handled = true;
                }
            }
        }
    }

    #endregion

    #region Events

    private void Columns_ColumnChange(IColumnCollection sender, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeEventArgs e)
    {
        // Only changes to the column structure trigger a full refresh; other column changes are
        // ignored here.
        switch (e.Change)
        {
            // Expensive operations cause changes to the grid layout.
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeType.Add:
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeType.Remove:
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeType.Default:
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeType.Clear:
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.ColumnChangeType.Shift:
                NotifyRefresh();
                break;
        }
    }

    private void Rows_RowBlockChange(IRowCollection sender, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowBlockChangeEventArgs e)
    {
        switch (e.Change)
        {
            // Expensive operations cause changes to the grid layout.
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowBlockChangeType.Add:
                // Only block additions trigger a row refresh; other block changes are ignored.
                NotifyAddedRows();
                break;
            default:
                break;
        }
    }

    private void Rows_RowChange(IRowCollection sender, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowChangeEventArgs e)
    {
        switch (e.Change)
        {
            // Quick operations.
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowChangeType.Tag:
            // Tag and scalar changes leave the layout unchanged, so no refresh is requested.
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowChangeType.Scalar:
                break;

            // Expensive operations cause changes to the grid layout.
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowChangeType.Replace:
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowChangeType.Expand:
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowChangeType.Add:
            case WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events.RowChangeType.Remove:
                NotifyAddedRows();
                break;

            default:
                break;
        }
    }

    #endregion

    #region Private Fields

    private IDocumentView? _gridView;
    private View? _dataSource;

    private readonly GridSchemeHighlight _gridSchemeHighlight;

    private GridViewWidthBridge? _gridViewWidthBridge;

    private ColumnEditEffect? _columnEditEffect;
    private CellEditEffect? _cellEditEffect;

    private int _columnWidthChangeCount;

    #endregion
}
