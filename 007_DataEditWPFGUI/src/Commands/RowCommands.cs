using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands
{


    /// <summary>
    /// A commands for the DataEdit Rows
    /// </summary>
    public static class RowCommands
    {
        /// <summary>
        /// DataEdit View - Page Per Row Command - 'Show the Page per Row Window'
        /// </summary>
        public static RoutedRPSCommand RowPagePerRow;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Add Rows Above Selected Rows'
        /// </summary>
        public static RoutedRPSCommand RowsAddAbove;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Add Rows Below Selected Rows'
        /// </summary>
        public static RoutedRPSCommand RowsAddBelow;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Add Rows at the End of the Document'
        /// </summary>
        public static RoutedRPSCommand RowsAddAppend;


        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Duplicates Selected Rows above the Selected'
        /// </summary>
        public static RoutedRPSCommand RowsDuplicateAbove;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Duplicates Selected Rows below the Selected'
        /// </summary>
        public static RoutedRPSCommand RowsDuplicateBelow;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Remove Selected Rows'
        /// </summary>
        public static RoutedRPSCommand RowsDelete;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Clears the content of the selected Rows'
        /// </summary>
        public static RoutedRPSCommand RowsClear;
        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Remove Empty Rows'
        /// </summary>
        public static RoutedRPSCommand RowsDeleteEmpty;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Remove Duplicate Rows'
        /// </summary>
        public static RoutedRPSCommand RowsDeleteDuplicate;
        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Remove All Rows'
        /// </summary>
        public static RoutedRPSCommand RowsDeleteAll;

        /// <summary>
        /// DataEdit View - Value Move Command - 'Show Views All Rows Move Frame'
        /// </summary>
        public static RoutedRPSCommand RowsMoveShow;

        /// <summary> 
        /// DataEdit Document - Value Extend Command - 'Move Selected Rows To Top'
        /// </summary>
        public static RoutedRPSCommand RowsMoveTop;

        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Move Selected Rows Up'
        /// </summary>
        public static RoutedRPSCommand RowsMoveUp;
        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Move Selected Rows Down'
        /// </summary>
        public static RoutedRPSCommand RowsMoveDown;
        /// <summary>
        /// DataEdit Document - Value Extend Command - 'Move Selected Rows To Bottom'
        /// </summary>
        public static RoutedRPSCommand RowsMoveBottom;

        /// <summary>
        /// DataEdit View - Value Sort Command - 'Sort Row Ascending'
        /// </summary>
        public static RoutedRPSCommand RowSortAscending;
        /// <summary>
        /// DataEdit View - Value Sort Command - 'Sort Row Descending'
        /// </summary>
        public static RoutedRPSCommand RowSortDescending;
        /// <summary>
        /// DataEdit View - Value Sort Command - 'Clear the sort on the current row View'
        /// </summary>
        public static RoutedRPSCommand RowSortClear;
        /// <summary>
        /// DataEdit Row to Header Command - 'Make Row Header'
        /// </summary>
        public static RoutedRPSCommand MakeRowHeader;
        /// <summary>
        /// DataEdit View to Header Row Command - 'Make Header Row'
        /// </summary>
        public static RoutedRPSCommand MakeHeaderRow;
        /// <summary>
        /// Each command is created once here with the owner type RowCommands. Callers bind to these
        /// static instances, so the fields must stay assigned before any window binds them.
        /// </summary>
        static RowCommands()
        {
            // The second argument is the command name used for sorting in CommandMacros; names
            // start with "Rows:", "Row:" or "Header:", so the header commands sort apart from the
            // row commands.
            RowPagePerRow = new RoutedRPSCommand("Show Page per Row", "Rows: Page Per Row", typeof(RowCommands));
            RowPagePerRow.ImageResource = "form-items";
            RowPagePerRow.HelpText = "Show the Page per Row Window.";

            // Add Above and Add Below differ only by the "_2" suffix on the image key, so the key
            // must match the resource name exactly.
            RowsAddAbove = new RoutedRPSCommand("Add Rows Above", "Rows: Add - Above", typeof(RowCommands));
            RowsAddAbove.ImageResource = "table-row-add_2";
            RowsAddAbove.HelpText = "Add new Row(s) above the selected Row(s).";


            RowsAddBelow = new RoutedRPSCommand("Add Rows Below", "Rows: Add - Below", typeof(RowCommands));
            RowsAddBelow.ImageResource = "table-row-add";
            RowsAddBelow.HelpText = "Add new Row(s) below the selected Row(s).";


            RowsAddAppend = new RoutedRPSCommand("Add Rows Append", "Rows: Add - Append", typeof(RowCommands));
            RowsAddAppend.ImageResource = "table-row-arrow-down-2";
            RowsAddAppend.HelpText = "Add new Row(s) to the bottom of the document.";


            // An empty HelpText leaves no help line for the command; the duplicate and sort
            // commands are the ones set this way.
            RowsDuplicateAbove = new RoutedRPSCommand("Duplicate Rows Above", "Rows: Duplicate - Above", typeof(RowCommands));
            RowsDuplicateAbove.ImageResource = "table-row-documents_2";
            RowsDuplicateAbove.HelpText = string.Empty;


            RowsDuplicateBelow = new RoutedRPSCommand("Duplicate Rows Below", "Rows: Duplicate - Below", typeof(RowCommands));
            RowsDuplicateBelow.ImageResource = "table-row-documents";
            RowsDuplicateBelow.HelpText = string.Empty;


            // The help text here speaks of the current view, but this command belongs to the
            // document set; RowViewCommands has a separate command for removing rows from the view
            // only.
            RowsDelete = new RoutedRPSCommand("Delete Rows", "Rows: Delete", typeof(RowCommands));
            RowsDelete.ImageResource = "table-row-delete";
            RowsDelete.HelpText = "Remove the selected Rows from the current view.";


            // Clear keeps the rows and empties their content, unlike Delete, which removes them;
            // it borrows the column eraser icon.
            RowsClear = new RoutedRPSCommand("Clear Row(s)", "Rows: Clear", typeof(RowCommands));
            RowsClear.ImageResource = "table-column-eraser";
            RowsClear.HelpText = "Clear the content of the selected Row(s).";

            // Empty and Duplicate share one icon, so the display text is what tells them apart in
            // a menu.
            RowsDeleteEmpty = new RoutedRPSCommand("Delete Empty Rows", "Rows: Delete - Empty", typeof(RowCommands));
            RowsDeleteEmpty.ImageResource = "table-row_2";
            RowsDeleteEmpty.HelpText = "Delete all the Rows containing no text from the current view.";

            RowsDeleteDuplicate = new RoutedRPSCommand("Delete Duplicate Rows", "Rows: Delete - Duplicate", typeof(RowCommands));
            RowsDeleteDuplicate.ImageResource = "table-row_2";
            RowsDeleteDuplicate.HelpText = "Delete all the Rows that are duplicates of others from the current view.";

            RowsDeleteAll = new RoutedRPSCommand("Delete All Rows", "Rows: Delete - All", typeof(RowCommands));
            RowsDeleteAll.ImageResource = "table-row-close-window-filled";
            RowsDeleteAll.HelpText = "Delete all Rows from the current view.";


            // This command opens the move panel; the four commands below perform the moves
            // themselves.
            RowsMoveShow = new RoutedRPSCommand("Move Rows Show", "Move Panel: Rows - Show", typeof(RowCommands));
            RowsMoveShow.ImageResource = "table-row-arrow-up-down";
            RowsMoveShow.HelpText = "Show the Row(s) move panel.";


            // Top and Bottom move the selection to the end of the view, while Up and Down shift it
            // by one row, as the help texts state.
            RowsMoveTop = new RoutedRPSCommand("Move Rows Top", "Rows: Move - Top", typeof(RowCommands));
            RowsMoveTop.ImageResource = "double-angle-up";
            RowsMoveTop.HelpText = "Move the selected Row(s) to the top of the current View.";

            RowsMoveUp = new RoutedRPSCommand("Move Rows Up", "Rows: Move - Up", typeof(RowCommands));
            RowsMoveUp.ImageResource = "angle-up";
            RowsMoveUp.HelpText = "Move the selected Row(s) up by one Row in the current View.";

            RowsMoveDown = new RoutedRPSCommand("Move Rows Down", "Rows: Move - Down", typeof(RowCommands));
            RowsMoveDown.ImageResource = "angle-down";
            RowsMoveDown.HelpText = "Move the selected Row(s) down by one Row in the current View.";

            RowsMoveBottom = new RoutedRPSCommand("Move Rows Bottom", "Rows: Move - Bottom", typeof(RowCommands));
            RowsMoveBottom.ImageResource = "double-angle-down";
            RowsMoveBottom.HelpText = "Move the selected Row(s) to the bottom of the current View.";


            // The sort commands use the singular "Row:" prefix and so sort apart from the "Rows:"
            // commands.
            RowSortAscending = new RoutedRPSCommand("Sort Row Ascending", "Row: Sort - Ascending", typeof(RowCommands));
            RowSortAscending.ImageResource = "sort-az";
            RowSortAscending.HelpText = string.Empty;


            RowSortDescending = new RoutedRPSCommand("Sort Row Descending", "Row: Sort - Descending", typeof(RowCommands));
            RowSortDescending.ImageResource = "sort-za";
            RowSortDescending.HelpText = string.Empty;

            RowSortClear = new RoutedRPSCommand("Clear Row Sort", "Row: Sort - Clear", typeof(RowCommands));
            RowSortClear.ImageResource = "sort-cancel";
            RowSortClear.HelpText = string.Empty;


            // MakeRowHeader and MakeHeaderRow are opposite operations, one promoting a row and one
            // demoting the header; keep their arrow icons matched to that direction.
            MakeRowHeader = new RoutedRPSCommand("Make Row Header", "Row: Make Header", typeof(RowCommands));
            MakeRowHeader.ImageResource = "table-arrow-up";
            MakeRowHeader.HelpText = "Make the selected row into the document table header.";


            MakeHeaderRow = new RoutedRPSCommand("Make Header Row", "Header: Make Row", typeof(RowCommands));
            MakeHeaderRow.ImageResource = "table-arrow-down";
            MakeHeaderRow.HelpText = "Make the document table header into new row.";
        }

    }
}
