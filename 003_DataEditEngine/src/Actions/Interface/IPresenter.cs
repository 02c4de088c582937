using System;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;

namespace DataEdit.Engine.Actions.Interface
{
    /// <summary>
    /// Contract the actions use to read and change the grid's selection, layout and view state.
    /// </summary>
    public interface IPresenter
    {
        // Name of the editor window owning this action
        string Title { get; }

        // Gets a value indicating the type of view being shown
        DataViewType ViewType { get; }
        // Gets or sets the current cell selection
        CellSelection Selection { get; set; }
        // Indicates if the grid is in read only mode
        bool ReadOnly { get; set; }
        // Indicates if the presenter is busy processing
        bool IsProcessing { get; }

        // Provides access to the document view/source
        IDataView DocumentView { get; }
        // Determine the first visible row
        int? TopVisibleRow { get; }
        // Determine the last visible row
        int? BottomVisibleRow { get; }
        // Determine the column that is frozen
        int? FrozenColumn { get; }
        // Determine the row that is frozen
        int? FrozenRow { get; }
        // Indicates that the cell editor is visible
        bool IsEditorVisible { get; }

        // Select columns and deselect all other cells
        void SelectColumns(int column, int count);
        // Select rows and deselect all other cells
        void SelectRows(int row, int count);
        // Select this cell range
        void SelectCells(CellRect cellRect);
        // Select either all or none of the cells
        void SelectAll(bool select);
        // Set the focus on the first selected cell
        void CheckSelection();
        // Display the column editor
        void ShowColumnEditor();
        // Display the cell editor over the current cell
        void ShowCellEditor(bool overWrite);
        // Hide the editor and update or reset the cell
        void HideCellEditor(bool saveValue);
        
        // Set the height mode of the selected rows
        bool SetRowHeightMode(LineSizeMode lineSizeMode);
        // Return the height mode of the selected rows
        LineSizeMode GetRowHeightMode();
        // Return the base font size in points
        double GetBaseFontSizePoints();
        // Convert and set a font size in points to font size in units
        bool SetFontSizePoints(double newFontSize);
        // Converts the font size in units for the current tag/document into the font size in points.
        double GetFontSizePoints();
        // Set the font size in units
        bool SetFontSize(double newFontSize);
        // Return the current font size
        double GetFontSize();
        // Set frozen columns
        void ColumnsFreeze(int? column);
        // Set frozen rows
        void RowsFreeze(int? row);
        
        // Move the current row, column to next column
        void GotoColumn(int column);
        // Move the current row, column to next row
        void GotoRow(int row);
        // Move the current row, column to row, column
        void GotoCell(Cell cell);
        // Set whether to show the row indicator panel
        bool SetRowHeaderVisible(bool maxWidthPerc);
        // Gets whether to show the row indicator panel
        bool GetRowHeaderVisible();
        // Adjust the column widths to this page width as a percentage.
        bool SetMaxColumnWidthPerc(double maxWidthPerc);
        // Returns the percentage of the window that the columns can occupy.
        double GetMaxColumnWidthPerc();
        // Adjust the size of the grid
        void AutoSizeColumns(bool allColumns, double? maxWidthPerc=null);
        // Resize the row widths based on the current contents
        void AutoSizeRows();
        // Redraw all visible cells
        void RedrawAll();
    }
}
