/*
 * Captures a fixed window of rows from a GridViewModel's data source at construction and serves
 * every later grid request from that capture. The constructor takes a new ColumnCollection built
 * from the source columns, the current row sort, the total row count and the GetValues arrays of
 * up to windowSize rows. The presenter overrides then read only these fields: column headers get
 * name, ID and sort arrow, row headers get offset row numbers, and cells inside the window get
 * their captured text while rows outside it show "...". The parameterless constructor only adds
 * multi-line effects, leaving no columns and zero rows.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared
{
    public class GridSnapshotModel : TextGridModelSimple
    {

        private readonly ColumnCollection _columnsSnapShot;
        private readonly RowSort _rowSortSnapShot;
        private readonly List<string[]> _listSnapShotRows = new List<string[]>();
        private readonly int _rowOffset;
        private readonly int _rowCount;

        #region - Constructor -

        public GridSnapshotModel()
        {
            // Falls back to a newly created highlight scheme when the located visual service is
            // not a DataEditAppVisualService.
            var schemeHighlight = (ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();

            ColumnHeaderEffects.Add(new MultiLineEffectColumn(schemeHighlight.MultilineTextColor));
            CellEffects.Add(new MultiLineEffectCell(schemeHighlight.MultilineTextColor));
        }


        public GridSnapshotModel(GridViewModel gridView, int rowOffset, int windowSize) : base(gridView)
        {
            int i = 0;

            // Pulls the window back so it ends at the last row: with 100 rows, offset 95 and
            // window 10 it becomes 90, capturing rows 90 to 99.
            if (rowOffset + windowSize > gridView.DataSource.Rows.Count)
            {
                rowOffset = gridView.DataSource.Rows.Count - windowSize;
            }

            // When the window is larger than the data, the line above goes negative (5 rows,
            // window 10 gives -5), so this clamps it to 0.
            rowOffset = Math.Max(rowOffset, 0);

            _columnsSnapShot = new ColumnCollection(gridView.DataSource.Columns);
            _rowSortSnapShot = gridView.DataSource.Rows.Sort;
            _rowOffset = rowOffset;
            // RowCount reports the full source count, not the window size, so the grid still spans
            // every row.
            _rowCount = gridView.DataSource.Rows.Count;

            // Stops at the end of the data, so the captured list can hold fewer than windowSize
            // rows.
            while (i < windowSize)
            {
                if (rowOffset + i >= _rowCount)
                {
                    break;
                }

                _listSnapShotRows.Add(gridView.DataSource.Rows[rowOffset + i].GetValues());
                i++;
            }
        }

        #endregion

        #region - Public Properties -

        public override int ColumnCount
        {
            get
            {
                if (_columnsSnapShot != null)
                {
                    return _columnsSnapShot.Count;
                }

                return 0;
            }
        }

        public override int RowCount
        {
            get
            {
                return _rowCount;
            }
        }
        #endregion

        #region - Public Methods - 

        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
        }

        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            if (_columnsSnapShot == null)
            {
                return;
            }

            if (_columnsSnapShot.IsIndexInRange(presenter.Column))
            {
                var column = _columnsSnapShot[presenter.Column];
                presenter.ColumnID = column.ID;

                presenter.ColumnName = column.Name;

                // A null result means the column is not in the sort, so no sort image is set.
                var sortProperty = _rowSortSnapShot[column];

                if (sortProperty != null)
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

        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                if (_rowCount > 0)
                {
                    // Sizes the row header for the widest row number, at least three digits: for
                    // example 1500 rows with an offset of 1 gives floor(log10(1501)) + 1 = 4, so
                    // "0000".
                    var intSize = Math.Max((int)Math.Floor(Math.Log10(_rowCount + RowNumberOffset)) + 1, 3);
                    presenter.RowName = new string('0', intSize);
                }
                else
                {
                    presenter.RowName = "000";
                }

                return;
            }

            // Not measuring
            if (presenter.Row >= 0 && presenter.Row < _rowCount)
            {
                // Every row header gets RowID 0; only the displayed number varies.
                presenter.RowID = 0;
                presenter.RowName = (presenter.Row + RowNumberOffset).ToString();
            }
        }

        public override void PresentCell(CellPresenterCellSimple presenter)
        {
            if (_columnsSnapShot == null)
            {
                return;
            }

            var intRow = presenter.Row;
            var intColumn = presenter.Column;

            if (_columnsSnapShot.IsIndexInRange(intColumn) && IsRowIndexInRange(intRow))
            {
                // Maps the grid row to the captured list, for example row 95 with offset 90 gives
                // index 5.
                var snapShotIndex = ToSnapShotIndex(intRow);
                var column = _columnsSnapShot[intColumn];

                if (IsSnapShotInRange(snapShotIndex))
                {
                    var arrRow = _listSnapShotRows[snapShotIndex];
                    presenter.CellText = arrRow[intColumn];

                    // A measurement pass only needs the text, so it returns before ColumnID is
                    // set.
                    if (CellStateHelper.IsMeasurement(presenter.CellStatus))
                    {
                        return;
                    }
                }
                else
                {
                    // Rows within RowCount but outside the captured window show this placeholder
                    // and still get the column ID.
                    presenter.CellText = "...";
                }

                presenter.ColumnID = column.ID;
            }
        }

        #endregion

        #region - Private Methods -

        private bool IsRowIndexInRange(int intIndex)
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
