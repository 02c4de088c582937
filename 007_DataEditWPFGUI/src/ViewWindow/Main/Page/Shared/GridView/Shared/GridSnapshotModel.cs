/*
 * Freezes a window of rows from a GridViewModel's data source and serves them to the text grid as
 * read-only cell content. The data constructor copies the columns, the current sort, the total row
 * count and the value arrays of up to windowSize consecutive rows starting at a clamped offset.
 * The grid still reports every source row, so rows outside the copied window show "..." instead of
 * values. Column headers get a sort arrow from the copied sort, and row headers are numbered from
 * RowNumberOffset.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared
{
    public class GridSnapshotModel : TextGridModelSimple
    {
        #region fields

        /// <summary>
        /// Null when the parameterless constructor is used, which is why ColumnCount and the
        /// presenters check it first.
        /// </summary>
        private readonly ColumnCollection       _columnsSnapShot;
        private readonly RowSort                _rowSortSnapShot;
        private readonly int                    _rowOffset;
        private readonly int                    _rowCount;

        /// <summary>
        /// Each entry is one source row's values, indexed by column; entry 0 corresponds to source
        /// row _rowOffset.
        /// </summary>
        private readonly List<string[]>     _listSnapShotRows = new List<string[]>();

        #endregion

        #region constructor

        /// <summary>
        /// Builds an empty model with multi-line effects only, using the built-in scheme when the
        /// located visual service is missing or of another type.
        /// </summary>
        public GridSnapshotModel()
        {
            GridSchemeHighlight gridSchemeHighlight = (ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();

            ColumnHeaderEffects.Add(new MultiLineEffectColumn(gridSchemeHighlight.MultilineTextColor));
            CellEffects.Add(new MultiLineEffectCell(gridSchemeHighlight.MultilineTextColor));
        }

        public GridSnapshotModel( GridViewModel gridView, int rowOffset, int windowSize ) : base( gridView )
        {
            int intRowValues = 0;

            // Pulls the window back so it ends at the last row, e.g. offset 95, window 10, 100
            // rows gives offset 90; with 5 rows, 5 - 10 = -5 is raised to 0 below.
            if (rowOffset + windowSize > gridView.DataSource.Rows.Count)
            {
                rowOffset = gridView.DataSource.Rows.Count - windowSize;
            }
            rowOffset = Math.Max(rowOffset, 0);

            _columnsSnapShot = new ColumnCollection(gridView.DataSource.Columns);
            _rowSortSnapShot = gridView.DataSource.Rows.Sort;
            _rowOffset = rowOffset;
            _rowCount = gridView.DataSource.Rows.Count;

            // Stops at windowSize rows or at the end of the source, whichever comes first.
            while (intRowValues < windowSize && _rowOffset + intRowValues < _rowCount)
            {
                _listSnapShotRows.Add(gridView.DataSource.Rows[_rowOffset + intRowValues].GetValues());
                intRowValues++;
            }
        }

        #endregion

        #region methods

        public override int ColumnCount => _columnsSnapShot?.Count ?? 0;
        /// <summary>
        /// The full source count, not the window size, so the grid can address rows outside the
        /// snapshot.
        /// </summary>
        public override int RowCount => _rowCount;

        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
        }

        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            if (_columnsSnapShot == null)
                return;
                
            if (_columnsSnapShot.IsIndexInRange(presenter.Column))
            {
                Column column = _columnsSnapShot[presenter.Column];

                presenter.ColumnID = column.ID;
                presenter.ColumnName = column.Name;

                // Only ascending and descending set an arrow; a column without a sort property
                // keeps the presenter's default image.
                RowSortProperty property = _rowSortSnapShot[column];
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

        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                if (_rowCount > 0)
                {
                    // Sizes the measurement text to the largest row number, at least three digits:
                    // 999 rows with offset 1 gives floor(log10 1000) + 1 = 4, so "0000".
                    int rowLengthMax = Math.Max((int)Math.Floor(Math.Log10(_rowCount + this.RowNumberOffset)) + 1, 3);
                    presenter.RowName = new string('0', rowLengthMax);
                }
                else
                {
                    presenter.RowName = "000";
                }
            }
            else
            {
                // Each row header gets RowID 0; out-of-range rows are left untouched.
                if (presenter.Row >= 0 && presenter.Row < _rowCount)
                {
                    presenter.RowID = 0;
                    presenter.RowName = (presenter.Row + this.RowNumberOffset).ToString();
                }
            }
        }

        public override void PresentCell(CellPresenterCellText presenter)
        {
            if (_columnsSnapShot == null)
                return;

            int intRow = presenter.Row;
            int intColumn = presenter.Column;

            if (_columnsSnapShot.IsIndexInRange(intColumn) && IsRowIndexInRange(intRow))
            {
                // Maps a grid row to the copied list, e.g. row 92 with offset 90 becomes entry 2.
                int intSnapShotRow = ToSnapShotIndex(intRow);
                Column column = _columnsSnapShot[intColumn];
                if (IsSnapShotInRange(intSnapShotRow))
                {
                    string[] snapShotRow = _listSnapShotRows[intSnapShotRow];
                    presenter.CellText = snapShotRow[intColumn];

                    // Measurement passes need only the text, so ColumnID is not set for them.
                    if (CellStateHelper.IsMeasurement(presenter.CellStatus))
                        return;

                }
                else
                {
                    // Placeholder for rows that exist in the source but were not copied into the
                    // snapshot.
                    presenter.CellText = "...";
                }

                presenter.ColumnID = column.ID;
            }
        }

        private bool IsRowIndexInRange( int intIndex )
        {
            return intIndex >= 0 && intIndex < _rowCount;
        }

        private int ToSnapShotIndex(int intIndex)
        {
            return intIndex - _rowOffset;
        }

        private bool IsSnapShotInRange(int intIndex)
        {
            return intIndex >= 0 && intIndex < _listSnapShotRows.Count;
        }

        #endregion
    }
}
