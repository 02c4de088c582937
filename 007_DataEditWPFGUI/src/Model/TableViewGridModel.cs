/*
 * Feeds a text grid from a table View. It reports row and column counts, fills column headers, row
 * headers and cells from the view, and supplies the text for cell editing. Assigning DataSource
 * moves the column and row event handlers to the new view and asks the grid to refresh; later
 * structural changes in the view trigger a refresh or added-row notifications. A click on a column
 * header changes the view's sort and redraws the grid, and every other command goes to the
 * CommandHandler delegate.
 */
using System;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;

namespace DataEdit.WPFGUI.Model
{
    public class TableViewGridModel : TextGridModelSimple
    {
        private View _dataSource;
        private Func<CommandAction, Cell, bool> _funcCommandHandler;

        public TableViewGridModel()
        {
            // The colour scheme comes from the located visual service when it is a
            // DataEditAppVisualService, otherwise from GridSchemeHighlight.CreateSchema.
            var app = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;
            var colourScheme = app?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();
            // Both effects take the same multiline text colour, so headers and cells show
            // multiline text alike.
            ColumnHeaderEffects.Add(new MultiLineEffectColumn(colourScheme.MultilineTextColor));
            CellEffects.Add(new MultiLineEffectCell(colourScheme.MultilineTextColor));
        }


        public View DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (!Equals(_dataSource, value))
                {
                    // Handlers are removed from the old view first, so it stops driving this grid
                    // after the swap.
                    if (_dataSource != null)
                    {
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
                    }
                    // This also runs when the new value is null, so the grid empties to zero rows
                    // and columns.
                    NotifyRefresh();
                }
            }
        }

        public Func<CommandAction, Cell, bool> CommandHandler
        {
            get
            {
                return _funcCommandHandler;
            }
            set
            {
                _funcCommandHandler = value;
            }
        }

        public override int ColumnCount
        {
            get
            {
                // With no view, both counts are 0.
                if (_dataSource != null)
                    return _dataSource.Columns.Count;

                return 0;
            }
        }
        public override int RowCount
        {
            get
            {
                if (_dataSource != null)
                    return _dataSource.Rows.Count;

                return 0;
            }
        }
        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
        }
        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            if (_dataSource == null)
                return;
            if (_dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                var column = _dataSource.Columns[presenter.Column];
                presenter.ColumnID = column.ID;
                presenter.ColumnName = column.Name;
                // Any column type other than TEXT is right-aligned by clearing LeftAlign; TEXT
                // keeps the presenter's existing alignment.
                if(column.ColumnType != TextType.TEXT)
                    presenter.LeftAlign = false;

                // A column with no sort entry gets no sort image.
                var colSort = _dataSource.Rows.Sort[column];
                if (colSort != null)
                {
                    switch (colSort.Direction)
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
        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            if (_dataSource == null)
                return;
            // Measurement passes use the base layout instead of real row data.
            if (presenter.CellStatus.IsMeasurement())
            {
                base.PresentRowHeader(presenter);
                return;
            }
            if (_dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                var row = _dataSource.Rows[presenter.Row];
                presenter.RowID = row.ID;
                // The row name is the index plus RowNumberOffset; for example, row 0 with an
                // offset of 1 shows "1".
                presenter.RowName = (presenter.Row+RowNumberOffset).ToString();
            }
        }
        public override void PresentCell(CellPresenterCellText presenter)
        {
            if (_dataSource == null)
                return;
            int row = presenter.Row;
            int col = presenter.Column;
            if (_dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                var rowObj = _dataSource.Rows[row];
                var colObj = _dataSource.Columns[col];
                presenter.ColumnID = colObj.ID;
                presenter.RowID = rowObj.ID;
                // The cell text is looked up on the row by its column object.
                presenter.CellText = rowObj[colObj];
                if (colObj.ColumnType != TextType.TEXT)
                    presenter.LeftAlign = false;
            }
        }
        public override string BeginCellEdit(ITextGridView view, int row, int column)
        {
            // With no view, or a cell outside the view, editing starts from an empty string.
            if (_dataSource == null)
                return string.Empty;
            if (!_dataSource.ContainsCell(row, column))
                return string.Empty;
            string value = _dataSource[row, column];
            // A null value becomes an empty string, so the editor never starts from null.
            value = string.IsNullOrEmpty(value) ? string.Empty : value;
            return value;
        }

        public override void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled)
        {
            // A click on a column header is handled here and never reaches CommandHandler.
            if (commandAction.HasFlag(CommandAction.AreaClicked) && address.IsColumnHead)
            {
                // With the Toggle flag the column is applied to the sort with +=, otherwise with
                // %=; what each operator does is defined by the sort type.
                bool asc = commandAction.HasFlag(CommandAction.Toggle);
                var column = _dataSource.Columns[address.Column];
                if (asc)
                    _dataSource.Rows.Sort += column;
                else
                    _dataSource.Rows.Sort %= column;
                // The view is re-sorted and then the whole grid is invalidated, because every
                // row's position may have changed.
                _dataSource.Rows.ApplySort(false);
                view.InvalidateAll();
                handled = true;
                return;
            }
            // With no delegate, handled keeps the value the caller passed in.
            if (_funcCommandHandler != null)
                handled = _funcCommandHandler(commandAction, address);
        }

        private void Columns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            // Only structural column changes trigger a full refresh; other kinds, such as property
            // changes, are ignored.
            switch (e.Change)
            {
                case ColumnChangeType.ColumnAdd:
                case ColumnChangeType.ColumnsNew:
                case ColumnChangeType.ColumnsReordered:
                case ColumnChangeType.ColumnTableCleared:
                    NotifyRefresh();
                    break;
            }
        }

        private void Rows_RowChange(IRowCollection sender, RowChangeEventArgs e)
        {
            // Additions, removals, new row sets and clears all go through NotifyAddedRows; other
            // row changes are ignored here.
            switch (e.Change)
            {
                case RowChangeType.RowAdd:
                case RowChangeType.RowsNew:
                case RowChangeType.RowRemove:
                case RowChangeType.RowTableCleared:
                    NotifyAddedRows();
                    break;
            }
        }

        private void Rows_RowBlockChange(IRowCollection sender, RowBlockChangeEventArgs e)
        {
            // Only appended blocks are reported; other block changes are ignored.
            if(e.Change == RowBlockChangeType.BlockAppended)
                NotifyAddedRows();
        }
    }
}
