/*
 * Contract for the grid that shows one document view. It gives the view's title and type, holds
 * the cell selection, shows and hides the column and cell editors, and reports the visible and
 * frozen rows and columns. For row height mode, font size, header visibility and the maximum
 * column width and row height percentages, each layout member pairs a setter that returns bool
 * with a getter. Navigation, freezing, auto-sizing and a full redraw complete the contract.
 */
using System;

using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.Document.Constant;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;

namespace DataEdit.Engine.Actions.Interface
{
    public interface IDataPresenter
    {
        #region View

        string Title { get; }
        DataViewType ViewType { get; }

        #endregion

        #region Selection

        CellSelection Selection { get; set; }

        void SelectColumns(Int32 position, Int32 count);
        void SelectRows(Int32 position, Int32 count);
        void SelectCells(CellRect range);
        void SelectAll(bool select = true);

        void CheckSelection();

        #endregion

        #region Cell Editor

        bool ReadOnly { get; set; }

        void ShowColumnEditor();

        void ShowCellEditor(bool overWrite);
        void HideCellEditor(bool saveValue);

        #endregion

        bool IsProcessing { get; }
        IDataView DocumentView { get; }
        /// <summary>
        /// These four are nullable, so callers must handle no value, for example when nothing is
        /// frozen.
        /// </summary>
        Nullable<int> TopVisibleRow { get; }
        Nullable<int> BottomVisibleRow { get; }
        Nullable<int> FrozenColumn { get; }
        Nullable<int> FrozenRow { get; }
        bool IsEditorVisible { get; }

        #region Layout

        bool SetRowHeightMode(LineSizeMode lineSizeMode);
        LineSizeMode GetRowHeightMode();

        double GetBaseFontSizePoints();

        bool SetFontSizePoints(Double newFontSize);
        double GetFontSizePoints();

        bool SetFontSize(Double newFontSize);
        double GetFontSize();

        /// <summary>
        /// Uses the same nullable form as FrozenColumn and FrozenRow.
        /// </summary>
        void ColumnsFreeze(Nullable<int> column);
        void RowsFreeze(Nullable<int> row);

        void GotoColumn(int position);
        void GotoRow(int position);
        void GotoCell(Cell cell);

        bool SetRowHeaderVisible(bool maxWidthPerc);
        bool GetRowHeaderVisible();

        bool SetMaxColumnWidthPerc(double maxWidthPerc);
        double GetMaxColumnWidthPerc();

        bool SetMaxRowHeightPerc(double maxHeightPerc);
        double GetMaxRowHeightPerc();
        void AutoSizeColumns(bool allColumns);
        void AutoSizeRows();

        #endregion

        #region Actions

        void RedrawAll();

        #endregion
    }
}
