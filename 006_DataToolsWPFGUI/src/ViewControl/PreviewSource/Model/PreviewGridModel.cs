/*
 * Grid model that presents a loaded StageTable. Its counts come straight from the table's columns
 * and rows, and each header and cell is filled from the matching column and row objects. Assigning
 * a different table calls NotifyRefresh so the grid redraws. A null table yields zero rows and
 * columns and leaves every presenter unchanged. Editing and command handling pass straight through
 * to TextGridModelSimple.
 */
using System;


using DataApp.Shared.Engine.Exchange.Stage;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using static WelmeLio.Core.TextTable.Storage.Shared.Extensions.TextRowCollectionExtensions;

namespace DataTools.WPFGUI.ViewControl.PreviewSource.Model
{
    /// <summary>Implements a custom model, which can view the during the loading process.</summary>
    public class PreviewGridModel : TextGridModelSimple
    {
        #region Construct
        #endregion

        #region Data Handling
        private StageTable _dataSource = null;

        /// <summary>
        /// DataPreviewDualModel sets this after each table load, and sets it to null when the load
        /// fails.
        /// </summary>
        public StageTable DataSource
        {
            get => _dataSource;
            set
            {
                // Assigning an equal table skips the refresh.
                if (!object.Equals(_dataSource, value))
                {
                    _dataSource = value;
                    NotifyRefresh();
                }
            }
        }

        /// <summary>Gets the column count.</summary>
        public override int ColumnCount
        {
            // Zero when no table is set, so the grid shows nothing before the first load or after
            // a failed one.
            get => _dataSource != null ? _dataSource.Columns.Count : 0;
        }

        /// <summary>Gets the row count.</summary>
        public override int RowCount
        {
            get => _dataSource != null ? _dataSource.Rows.Count : 0;
        }

        #endregion
        #region Presentation Methods

        /// <summary>Presents the grid header.</summary>
        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            var ds = _dataSource;
            // Nothing is written to the grid header in either case.
            if (ds == null) return;
        }

        /// <summary>Presents the column header.</summary>
        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            var ds = _dataSource;
            if (ds == null) return;

            int c = presenter.Column;
            // An index outside Columns leaves the presenter untouched.
            if (ds.Columns.IsIndexInRange(c))
            {
                var col = ds.Columns[c];
                presenter.ColumnID = col.ID;
                presenter.ColumnName = col.Name;
            }
        }

        /// <summary>Presents the row header.</summary>
        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            var ds = _dataSource;
            if (ds == null) return;
            // During measurement passes the base implementation decides what the row header shows.
            if (presenter.CellStatus.IsMeasurement())
            {
                base.PresentRowHeader(presenter);
                return;
            }

            int r = presenter.Row;
            if (ds.Rows.IsIndexInRange(r))
            {
                var row = ds.Rows[r];
                // The row's ID is shown, not its position.
                presenter.RowID = row.ID;
            }
        }

        /// <summary>Presents the cell.</summary>
        public override void PresentCell(CellPresenterCellText presenter)
        {
            var ds = _dataSource;
            if (ds == null) return;

            int r = presenter.Row, c = presenter.Column;
            if (ds.Rows.IsIndexInRange(r))
            {
                var row = ds.Rows[r];
                var col = ds.Columns[c];

                presenter.ColumnID = col.ID;
                presenter.RowID = row.ID;
                // The text comes from the row, indexed by its column object. For example, row 3
                // and column 2 give ds.Rows[3][ds.Columns[2]].
                presenter.CellText = row[col];
            }
        }

        /// <summary>
        /// Both edit entry points and HandleCommand only delegate to the base and keep its default
        /// behaviour.
        /// </summary>
        public override string BeginCellEdit(WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface.ITextGridView view, int row, int column)
        {
            return base.BeginCellEdit(view, row, column);
        }
        public override string BeginColumnEdit(WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface.ITextGridView view, int column)
        {
            return base.BeginColumnEdit(view, column);
        }


        public override void HandleCommand(WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface.ITextGridView view, WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.CommandAction commandAction, WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.Cell address, object commandParameter, ref bool handled)
        {
            base.HandleCommand(view, commandAction, address, commandParameter, ref handled);
        }
        #endregion
    }
}
