using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.Shared;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Mapper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared
{
    public class GridViewModel : TextGridModelSimple
    {
        private DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface.IDocumentView _gridView;
        private View _dataSource;
        private readonly GridSchemeHighlight _gridSchemeHighlight;
        private DataApp.Shared.WPFGUI.Shared.GridViewWidthBridge _gridViewWidthBridge;

        private ColumnEditEffect _columnEditEffect;
        private CellEditEffect _cellEditEffect;
        private DragFillEffect _dragFillEffect;

        private int _columnWidthChangeCount = 0;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GridViewModel()
        {
            // Resolve highlight scheme (fall back if shell not yet wired).
            var visualService = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;
            // If the service is missing or is another implementation, a default scheme is built,
            // so _gridSchemeHighlight is never null after construction.
            _gridSchemeHighlight = visualService?.SchemeHighlight
                                  ?? GridSchemeHighlight.CreateSchema();

            ColumnHeaderEffects.Add(new MultiLineEffectColumn(_gridSchemeHighlight.MultilineTextColor));
            CellEffects.Add(new MultiLineEffectCell(_gridSchemeHighlight.MultilineTextColor));
        }

        /// <summary>
        /// Document view.
        /// </summary>
        public DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface.IDocumentView GridView 
        { 
            get { return _gridView; }
            set 
            {
                if (!Equals(_gridView, value))
                {
                    // The old data source is cleared first so its event handlers are detached
                    // before the view reference changes. If the new view or its DocumentView is
                    // null, DataSource stays null.
                    if (_gridView != null)
                    {
                        // Unload the data source.
                        this.DataSource = null;
                    }

                    _gridView = value;

                    if (_gridView != null)
                    {
                        this.DataSource = _gridView?.DocumentView?.DataView;
                    }
                }
            }
        }

        /// <summary>
        /// Data source.
        /// </summary>
        public View DataSource
        {
            get { return _dataSource; }
            private set 
            {
                if (!Equals (_dataSource, value))
                {
                    if (_dataSource != null)
                    {
                        // The bridge is bound to the old source and is dropped together with its
                        // event subscriptions. A new one is built only after the handlers are
                        // attached to the new source.
                        _gridViewWidthBridge = null;
                        _dataSource.Columns.ColumnChange -= Columns_ColumnChange;
                        _dataSource.Rows.RowChange -= Rows_RowChange;
                        _dataSource.Rows.RowBlockChange -= Rows_RowBlockChange;
                    }

                    _dataSource = value;

                    if (_dataSource != null)
                    {
                        _dataSource.Columns.ColumnChange += Columns_ColumnChange;
                        _dataSource.Rows.RowChange += Rows_RowChange;
                        _dataSource.Rows.RowBlockChange += Rows_RowBlockChange;
                        _gridViewWidthBridge = new GridViewWidthBridge(this, _dataSource);
                    }
                }
            }
        }

        /// <summary>
        /// Number of columns.
        /// </summary>
        public override int ColumnCount
        {
            get { return (_dataSource != null) ? _dataSource.Columns.Count : 0; }
        }

        /// <summary>
        /// Number of rows.
        /// </summary>
        public override int RowCount
        {
            get { return (_dataSource != null) ? _dataSource.Rows.Count : 0; }
        }

        /// <summary>
        /// Number of changes.
        /// </summary>
        public int ColumnWidthChangeCount
        {
            get { return _columnWidthChangeCount; }
        }

        /// <summary>
        /// A granted view has been attached.
        /// The text grid model will call this event after attaching the view.
        /// </summary>
        /// <param name="view">Grant view attached.</param>
        public override void AttachView(ITextGridView view)
        {
            base.AttachView(view);
            // The base attach runs first, so the document view is notified only once the grid view
            // is already attached.
            _gridView?.OnViewAttached();
        }

        /// <summary>
        /// A granted view will be detached.
        /// The text grid model will call this event before detaching the view.
        /// </summary>
        /// <param name="view">Grant view detaching.</param>
        public override void DetachView(ITextGridView view)
        {
            // The document view is notified while the grid view is still attached. The base detach
            // runs afterwards, which is the reverse of the attach order.
            _gridView?.OnViewDetaching();
            base.DetachView(view);
        }

        /// <summary>
        /// Release grid view and data source
        /// </summary>
        public void ResetView()
        {
            // Effects are cleared before the view and source are released, so no edit or drag
            // overlay stays alive against a detached source.
            ClearAllEffects();
            GridView    = null;
            DataSource  = null;
        }

        /// <summary>
        /// Provides a cell-rendering interface for drawing the grid header.
        /// </summary>
        /// <param name="presenter">Call parameter block.</param>
        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            if (_dataSource == null) { return; }
            // When the view's columns differ from the source columns, the corner header is marked
            // with an icon and the view colour.
            if (_dataSource.ViewColumns.SourceDifferent)
            {
                presenter.IconImage = "table-column-eye-small";
                presenter.LeftAlign = false;
                presenter.BackgroundColor = _gridSchemeHighlight.ViewHeaderColor;
            }
        }

        /// <summary>
        /// Provides a cell-rendering interface for drawing the column header.
        /// </summary>
        /// <param name="presenter">Call parameter block.</param>
        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            if (_dataSource == null) { return; }
            if (_dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                // Get column.
                var column = _dataSource.Columns[presenter.Column];

                // Set attributes.
                presenter.ColumnID = column.ID;
                presenter.ColumnName = column.Name;
                presenter.ToolTipText = presenter.ColumnName;
                presenter.ToolTipVisibility = TooltipVisibilityMode.OnOverflow;

                // If the column has a left-aligned column type, toggle the text
                // alignment to right.
                if (column.ColumnType != TextType.Generic)
                {
                    presenter.LeftAlign = false;
                }

                // Indicate if sorting is in effect.
                var property = _dataSource.Rows.Sort[column];
                // The sort entry is null when the column takes no part in sorting. Directions
                // other than Ascending and Descending show no image.
                if (property != null)
                {
                    switch (property.Direction)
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
        /// Provides a cell-rendering interface for drawing the row header.
        /// </summary>
        /// <param name="presenter">Call parameter block.</param>
        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            if (_dataSource == null) { return; }

            // Display sizing mode.
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                // Measure row header: use the total source row count.
                if (_dataSource.Source.Rows.Count > 0)
                {
                    // Width is the digit count of the largest displayed row number, never less
                    // than 3. Example: 12,345 source rows with RowNumberOffset 1 gives
                    // Floor(Log10(12346)) + 1 = 5, so "00000" is measured. Measuring with zeros
                    // covers every number of that width.
                    int digits = Math.Max((int)Math.Floor(Math.Log10(_dataSource.Source.Rows.Count + RowNumberOffset)) + 1, 3);
                    presenter.RowName = new string('0', digits);
                }
                else
                {
                    // With no source rows Log10 would be taken of the offset alone. Three zeros
                    // keep the same minimum width the Math.Max clause enforces.
                    presenter.RowName = "000";
                }

                // In a manual view, a row tooltip is set only when the presenter's row lies inside
                // the view's rows.
                if (_dataSource is ViewManual viewManualBase && _dataSource.Rows.IsIndexInRange(presenter.Row))
                {
                    presenter.ToolTipText = string.Format("Row: {0}", presenter.Row + RowNumberOffset);
                    presenter.ToolTipVisibility = TooltipVisibilityMode.Enabled;
                }
            }
            else
            {
                // Display row.
                if (_dataSource.Rows.IsIndexInRange(presenter.Row))
                {
                    // Get row.
                    var row = _dataSource.Rows[presenter.Row];

                    // In manual view, showing the original row index in colour.
                    int rowNumer = presenter.Row;
                    if (_dataSource is ViewManual viewManual)
                    {
                        // A manual view shows the row's position in the source, so the number a
                        // user sees stays tied to the underlying row and not to its place in the
                        // view.
                        rowNumer = _dataSource.Source.Rows.GetIndex(row);
                        presenter.TextColor = _gridSchemeHighlight.MultilineTextColor;
                    }

                    // Set attributes.
                    presenter.RowID = row.ID;
                    presenter.RowName = (rowNumer + RowNumberOffset).ToString();
                }
            }
        }

        /// <summary>
        /// Provides a cell-rendering interface for drawing the cell.
        /// </summary>
        /// <param name="presenter">Call parameter block.</param>
        public override void PresentCell(CellPresenterCellText presenter)
        {
            if (_dataSource == null) { return; }

            // Indices.
            int row = presenter.Row;
            int column = presenter.Column;

            // Load text and content if the address points to a cell.
            if (_dataSource.Columns.IsIndexInRange(column) && _dataSource.Rows.IsIndexInRange(row))
            {
                // Conditions.
                var rowItem = _dataSource.Rows[row];
                var columnItem = _dataSource.Columns[column];

                // Set attributes.
                presenter.ColumnID = columnItem.ID;
                presenter.RowID = rowItem.ID;
                presenter.CellText = rowItem[columnItem];
                presenter.IsItalic = false;
                presenter.ToolTipText = presenter.CellText;
                presenter.ToolTipVisibility = TooltipVisibilityMode.OnOverflow;

                // Cell with fixed width.
                if (columnItem.ColumnType != TextType.Generic)
                {
                    presenter.LeftAlign = false;
                }

                // In the measurement mode, you do not need the cell text.
                if (CellStateHelper.IsMeasurement(presenter.CellStatus))
                {
                    return;
                }

                // Determine the file link and, if it exists, set the command.
                if (!string.IsNullOrEmpty(presenter.CellText))
                {
                    // Only a non-null result from CheckForLink becomes the click parameter.
                    // HandleCommand later opens it only if it is a string.
                    var link = ContentHelper.CheckForLink(presenter.CellText);
                    if (link != null)
                    {
                        presenter.ClickParameter = link;
                    }
                }
            }
        }

        /// <summary>
        /// Starting a column edit.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="column">Column index.</param>
        /// <returns>Edit start value.</returns>
        public override string BeginColumnEdit(ITextGridView view, int column)
        {
            if (_dataSource == null) { return string.Empty; }
            if (!_dataSource.ContainsColumn(column)) { return string.Empty; }

            string text = _dataSource.Columns[column]?.Name;
            // A null or empty name is normalised to string.Empty, so the editor and the overlay
            // always start from a non-null text.
            text = string.IsNullOrEmpty(text) ? string.Empty : text;

            // A fresh overlay is created for each edit start. EditingValueChanged updates this
            // overlay as the user types, and cancel or commit removes it by type.
            _columnEditEffect = new ColumnEditEffect(this);
            ColumnHeaderEffects.Add(_columnEditEffect);
            _columnEditEffect.SelectText = text;
            return text;
        }

        /// <summary>
        /// Cancel the column edit.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="column">Column index.</param>
        public override void CancelColumnEdit(ITextGridView view, int column)
        {
            ColumnHeaderEffects.Remove<ColumnEditEffect>();
            _columnEditEffect = null;
            InvalidateAll();
        }

        /// <summary>
        /// Commit the column edit.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="column">Column index.</param>
        /// <param name="value">Edit commit value.</param>
        public override void CommitColumnEdit(ITextGridView view, int column, string value)
        {
            // The overlay is removed before the guards, so it disappears even when the commit is
            // dropped because there is no source or the column no longer exists.
            ColumnHeaderEffects.Remove<ColumnEditEffect>();
            _columnEditEffect = null;
            if (_dataSource == null) { return; }
            if (!_dataSource.ContainsColumn(column)) { return; }

            var cmdActionEdit = new CmdActionEditColumnCommit()
            {
                UpdateValue = value
            };
            // The column index is not passed to the command, only the new name. The document's
            // current state decides which column is renamed.
            _gridView?.DocumentContainer?.DocumentCurrent
                ?.ProcessCommandAction(cmdActionEdit, null);
        }

        /// <summary>
        /// Starting a cell edit.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="row">Row index.</param>
        /// <param name="column">Column index.</param>
        /// <returns>Edit start value.</returns>
        public override string BeginCellEdit(ITextGridView view, int row, int column)
        {
            if (_dataSource == null) { return string.Empty; }
            if (!_dataSource.ContainsCell(row, column)) { return string.Empty; }

            string text = _dataSource[row, column];
            text = string.IsNullOrEmpty(text) ? string.Empty : text;

            _cellEditEffect = new CellEditEffect(this);
            CellEffects.Add(_cellEditEffect);
            _cellEditEffect.SelectText = text;
            return text;
        }

        /// <summary>
        /// Cancel the cell edit.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="row">Row index.</param>
        /// <param name="column">Column index.</param>
        public override void CancelCellEdit(ITextGridView view, int row, int column)
        {
            CellEffects.Remove<CellEditEffect>();
            _cellEditEffect = null;
            InvalidateAll();
        }

        /// <summary>
        /// Commit the cell edit.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="row">Row index.</param>
        /// <param name="column">Column index.</param>
        /// <param name="value">Edit commit value.</param>
        public override void CommitCellEdit(ITextGridView view, int row, int column, string value)
        {
            // The overlay is removed before the early returns, so an ignored commit still ends the
            // edit visually.
            CellEffects.Remove<CellEditEffect>();
            _cellEditEffect = null;
            if (_dataSource == null) { return; }
            if (_gridView?.DocumentContainer?.DocumentCurrent == null) { return; }

            // This return on record and column type indices.
            if (!_dataSource.ContainsCell(row, column)) { return; }

            CmdActionEditCellCommit cmdActionEdit = new CmdActionEditCellCommit();
            // The edited value goes as the call parameter, not as a property of the command. The
            // row and column are not passed; the document's current cell decides the target.
            this._gridView.DocumentContainer.DocumentCurrent
                .ProcessCommandAction(cmdActionEdit, value);
        }

        /// <summary>
        /// Starting a drag fill.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="source">Source range.</param>
        /// <returns>true if the drag fill is allowed; otherwise false.</returns>
        public override bool BeginDragFill(ITextGridView view, CellRect source)
        {
            if (_dataSource == null) { return false; }
            if (_gridView == null || _gridView.ReadOnly) { return false; }
            // A fill needs a source range that is not empty and has positive width. Otherwise the
            // grid is told the drag is not allowed.
            if (source.IsEmpty() || source.Width <= 0) { return false; }

            // The overlay keeps the source range and calls TryDragFillText to preview the repeated
            // values.
            _dragFillEffect = new DragFillEffect(this, view, source);
            CellEffects.Add(_dragFillEffect);
            InvalidateAll();
            return true;
        }

        /// <summary>
        /// Cancel the drag fill.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="source">Source range.</param>
        public override void CancelDragFill(ITextGridView view, CellRect source)
        {
            CellEffects.Remove<DragFillEffect>();
            _dragFillEffect = null;
            InvalidateAll();
        }

        /// <summary>
        /// Commit the drag fill.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="source">Source range.</param>
        /// <param name="target">Target range.</param>
        public override void CommitDragFill(ITextGridView view, CellRect source, CellRect target)
        {
            // The effect is removed before the guards, so the preview disappears even if the
            // commit is dropped.
            CellEffects.Remove<DragFillEffect>();
            _dragFillEffect = null;
            if (_dataSource == null) { return; }
            if (_gridView?.DocumentContainer?.DocumentCurrent == null) { return; }

            var cmdActionDragFill = new CmdActionDragFillCommit()
            {
                Source = source,
                Target = target
            };
            _gridView.DocumentContainer.DocumentCurrent
                .ProcessCommandAction(cmdActionDragFill, null);
        }

        /// <summary>
        /// Editing value changed (keep overlays aligned with the in-cell TextBox).
        /// </summary>
        /// <param name="view">Text grid view.</param>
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

        /// <summary>
        /// Column width change notification from the grid view.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <param name="newColumnWidth">New column width (client pixels).</param>
        public override void ColumnWidthChanged(int column, double newColumnWidth)
        {
            _columnWidthChangeCount++;

            // The counter is incremented before the range and source checks, so it counts every
            // notification, including ones that are then ignored. This line assumes a data source
            // is attached and dereferences it without a null check.
            if (!_dataSource.Columns.IsIndexInRange(column)) { return; }
            // The width is truncated toward zero, so 120.9 pixels is passed on as 120.
            _gridViewWidthBridge?.SyncViewWidth(_dataSource.Columns[column], (int)newColumnWidth);
        }

        /// <summary>
        /// Handling a command.
        /// </summary>
        /// <param name="view">Text grid view.</param>
        /// <param name="commandAction">Command.</param>
        /// <param name="address">Address in the data area.</param>
        /// <param name="commandParameter">Command parameters.</param>
        /// <param name="handled">Value indicating whether the command has been processed.</param>
        public override void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled)
        {
            // Command Press - Sorting, show record mode.
            if (commandAction.HasFlag(CommandAction.Press))
            {
                // Pressing a column header sorts by that column. With MultiSelect, the column is
                // added to the existing sort instead of replacing it.
                if (address.IsColumnHead)
                {
                    var cmdActionSortView = new CmdActionSortView()
                    {
                        ColumnIndex = address.Column,
                        AddColumn = commandAction.HasFlag(CommandAction.MultiSelect)
                    };
                    this._gridView?.DocumentContainer?.DocumentCurrent
                        ?.ProcessCommandAction(cmdActionSortView, null);

                    handled = true;
                }
                // This is not an else branch, so a press on a cell that is both a column head and
                // a row head runs both actions.
                if (address.IsRowHead)
                {
                    this._gridView?.DocumentContainer?.PagePerRow_Show(true);
                    handled = true;
                }
            }

            // Open the content behind the command.
            if (commandAction == CommandAction.ExecContent && address.IsCell)
            {
                if (commandParameter is string link)
                {
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgOpenLink(link));
                    handled = true;
                }
            }
        }

        internal bool TryDragFillText(CellRect source, int row, int column, out string text)
        {
            text = string.Empty;
            if (_dataSource == null) { return false; }

            // Each target cell is mapped back into the source range, so the source pattern repeats
            // across the target.
            int sourceRow = DragFillMapper.SourceRow(source, row);
            int sourceColumn = DragFillMapper.SourceColumn(source, column);

            if (!_dataSource.ContainsCell(sourceRow, sourceColumn)) { return false; }

            string value = _dataSource[sourceRow, sourceColumn];
            // A null cell value previews as empty text. The method still returns true as long as
            // the mapped cell exists.
            text = value ?? string.Empty;
            return true;
        }

        /// <summary>
        /// Column change event.
        /// </summary>
        /// <param name="sender">Column collection.</param>
        /// <param name="e">Event data.</param>
        private void Columns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            switch (e.Change)
            {
                case ColumnChangeType.Append:
                case ColumnChangeType.Insert:
                case ColumnChangeType.Remove:
                case ColumnChangeType.Clear:
                case ColumnChangeType.All:
                    // Any structural column change refreshes the whole grid. Other column change
                    // types, such as edits to a single column, cause no refresh here.
                    NotifyRefresh();
                    break;
            }
        }

        /// <summary>
        /// Row change event.
        /// </summary>
        /// <param name="sender">Row collection.</param>
        /// <param name="e">Event data.</param>
        private void Rows_RowChange(IRowCollection sender, RowChangeEventArgs e)
        {
            switch (e.Change)
            {
                case RowChangeType.Append:
                case RowChangeType.Insert:
                case RowChangeType.Items:
                    // These row changes only notify that rows were added or replaced.
                    NotifyAddedRows();
                    break;
                case RowChangeType.Clear:
                default:
                    // Clearing, removal and any other row change refresh the whole grid.
                    NotifyRefresh();
                    break;
            }
        }

        /// <summary>
        /// Row block change event.
        /// </summary>
        /// <param name="sender">Row collection.</param>
        /// <param name="e">Event data.</param>
        private void Rows_RowBlockChange(IRowCollection sender, RowBlockChangeEventArgs e)
        {
            switch (e.Change)
            {
                case RowBlockChangeType.Append:
                    // Only appended blocks are reported. Other block change types are ignored.
                    NotifyAddedRows();
                    break;
            }
        }
    }
}
