/*
 * Defines the commands that change how columns appear in the current view rather than in the
 * document schema. They cover visibility, order, freezing and sorting. Like the other command
 * classes, a static constructor builds each field from a title, a "Columns View: Action" label and
 * the owner type, then sets its image key and help text. The runtime runs that constructor before
 * the first read of any field.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands
{
    /// <summary>
    /// A static class, so these commands are reached only as ColumnViewCommands.FieldName.
    /// </summary>
    public static class ColumnViewCommands
    {
        #region Types
        public static RoutedRPSCommand ColumnsViewReset;
        public static RoutedRPSCommand ColumnsViewHide;
        public static RoutedRPSCommand ColumnsViewShow;
        public static RoutedRPSCommand ColumnsViewMoveShow;
        public static RoutedRPSCommand ColumnsViewMoveFirst;
        public static RoutedRPSCommand ColumnsViewMoveLeft;
        public static RoutedRPSCommand ColumnsViewMoveRight;
        public static RoutedRPSCommand ColumnsViewMoveLast;
        public static RoutedRPSCommand ColumnsViewFreeze;
        public static RoutedRPSCommand ColumnsViewUnFreeze;
        public static RoutedRPSCommand ColumnsViewSortAscending;
        public static RoutedRPSCommand ColumnsViewSortDescending;
        public static RoutedRPSCommand ColumnsViewHideEmpty;
        #endregion

        #region Constructors
        /// <summary>
        /// This runs once before any field is first read. Until then every field is null, because
        /// none has an initializer.
        /// </summary>
        static ColumnViewCommands()
        {
            #region Column View Commands
            // By its help text, Reset brings the view back in line with the underlying document
            // schema. View-only changes made with the commands below then no longer differ from
            // the schema.
            ColumnsViewReset = new RoutedRPSCommand("Reset View Columns", "Columns View: Reset", typeof(ColumnViewCommands));
            ColumnsViewReset.ImageResource = "table-column-table";
            ColumnsViewReset.HelpText = "Reset the View to match the underlying document schema.";
            // Hide and Show form a pair on the selected columns. Hide shares the
            // "table-column-eye-no" key with ColumnsViewHideEmpty.
            ColumnsViewHide = new RoutedRPSCommand("Hide Columns", "Columns View: Hide", typeof(ColumnViewCommands));
            ColumnsViewHide.ImageResource = "table-column-eye-no";
            ColumnsViewHide.HelpText = "Hide the selected Column(s) in the current view.";
            ColumnsViewShow = new RoutedRPSCommand("Show Columns", "Columns View: Show", typeof(ColumnViewCommands));
            ColumnsViewShow.ImageResource = "table-column-eye";
            ColumnsViewShow.HelpText = "Show the selected hidden Column(s) in the current view.";
            // This only shows the view move panel. The four move commands after it act on the
            // current view, unlike ColumnCommands.ColumnsMoveFirst and its siblings, which act on
            // the schema.
            ColumnsViewMoveShow = new RoutedRPSCommand("Move Columns Show", "Move Panel: Columns View - Show", typeof(ColumnViewCommands));
            ColumnsViewMoveShow.ImageResource = "table-column-arrow-left-right_2";
            ColumnsViewMoveShow.HelpText = "Show the Columns(s) view move panel.";
            ColumnsViewMoveFirst = new RoutedRPSCommand("Move Columns First", "Columns View: Move First", typeof(ColumnViewCommands));
            ColumnsViewMoveFirst.ImageResource = "double-angle-left";
            ColumnsViewMoveFirst.HelpText = "Move the selected Column(s) First in the current view.";
            ColumnsViewMoveLeft = new RoutedRPSCommand("Move Columns Left", "Columns View: Move Left", typeof(ColumnViewCommands));
            ColumnsViewMoveLeft.ImageResource = "angle-left";
            ColumnsViewMoveLeft.HelpText = "Move the selected Column(s) left in the current view.";
            ColumnsViewMoveRight = new RoutedRPSCommand("Move Columns Right", "Columns View: Move Right", typeof(ColumnViewCommands));
            ColumnsViewMoveRight.ImageResource = "angle-right";
            ColumnsViewMoveRight.HelpText = "Move the selected Column(s) right in the current view.";
            ColumnsViewMoveLast = new RoutedRPSCommand("Move Columns Last", "Columns View: Move Last", typeof(ColumnViewCommands));
            ColumnsViewMoveLast.ImageResource = "double-angle-right";
            ColumnsViewMoveLast.HelpText = "Move the selected Column(s) Last in the current view.";
            // By its help text, Freeze acts as a toggle. With the third column selected, columns
            // one to three become frozen. Running it again on an already frozen column removes
            // every frozen column. UnFreeze only ever removes them all.
            ColumnsViewFreeze = new RoutedRPSCommand("Freeze Columns", "Columns View: Freeze", typeof(ColumnViewCommands));
            ColumnsViewFreeze.ImageResource = "danger-cold";
            ColumnsViewFreeze.HelpText = "Freeze the Columns up to and including the selected Column in the current view, or remove all frozen Column(s) if the selected column is already frozen.";
            ColumnsViewUnFreeze = new RoutedRPSCommand("Unfreeze Columns", "Columns View: Unfreeze", typeof(ColumnViewCommands));
            ColumnsViewUnFreeze.ImageResource = "danger-cold-cancel";
            ColumnsViewUnFreeze.HelpText = "Remove all frozen Column(s).";
            // The sort pair orders the view's columns, not the rows, ascending or descending.
            ColumnsViewSortAscending = new RoutedRPSCommand("Sort Columns Ascending", "Columns View: Sort Ascending", typeof(ColumnViewCommands));
            ColumnsViewSortAscending.ImageResource = "sort-az";
            ColumnsViewSortAscending.HelpText = "Sort the View Columns in ascending order.";
            ColumnsViewSortDescending = new RoutedRPSCommand("Sort Columns Descending", "Columns View: Sort Descending", typeof(ColumnViewCommands));
            ColumnsViewSortDescending.ImageResource = "sort-za";
            ColumnsViewSortDescending.HelpText = "Sort the View Columns in descending order.";
            // This is the view counterpart of ColumnCommands.ColumnsDeleteEmpty: the columns with
            // no text are hidden, not removed.
            ColumnsViewHideEmpty = new RoutedRPSCommand("Hide Empty Columns", "Columns View: Hide Empty", typeof(ColumnViewCommands));
            ColumnsViewHideEmpty.ImageResource = "table-column-eye-no";
            ColumnsViewHideEmpty.HelpText = "Hide all Columns containing no text in the current view.";
            #endregion
        }
        #endregion
    }
}
