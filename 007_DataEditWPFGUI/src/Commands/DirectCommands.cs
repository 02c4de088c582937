/*
 * Gathers commands that sit outside the column and document groups: moving a document to a window,
 * reopening a recent location or file, copying with a chosen profile, jumping to the selected
 * cell, column or row in another view, and showing a debug window. The static constructor builds
 * them the same way as the other command classes. Four of them get no ImageResource.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands
{
    public static class DirectCommands
    {
        #region Types
        public static RoutedRPSCommand DocumentMoveTo;
        public static RoutedRPSCommand OpenRecentLocation;
        public static RoutedRPSCommand OpenRecentFile;
        public static RoutedRPSCommand CopyOther;
        public static RoutedRPSCommand ViewNavigateCell;
        public static RoutedRPSCommand ViewNavigateColumn;
        public static RoutedRPSCommand ViewNavigateRow;
        public static RoutedRPSCommand DebugWindow;
        #endregion

        #region Constructors
        /// <summary>
        /// This runs before the first read of any field here. It sets every field exactly once.
        /// </summary>
        static DirectCommands()
        {
            #region Direct Commands
            DocumentMoveTo = new RoutedRPSCommand("Move Document To", "Document: Move To", typeof(DirectCommands));
            DocumentMoveTo.ImageResource = "window-spreadsheet-export";
            DocumentMoveTo.HelpText = "Move an existing Document to a Window.";
            // No ImageResource is set for this command, OpenRecentFile, CopyOther or DebugWindow.
            // They keep whatever value the command type starts with.
            OpenRecentLocation = new RoutedRPSCommand("Open Recent Location", "Location: Open Recent", typeof(DirectCommands));
            OpenRecentLocation.HelpText = "Open the previously opened Location.";
            OpenRecentFile = new RoutedRPSCommand("Open Recent File", "OpenRecentFile", typeof(DirectCommands));
            OpenRecentFile.HelpText = "Open the previously opened file.";
            CopyOther = new RoutedRPSCommand("Copy Other", "CopyOther", typeof(DirectCommands));
            CopyOther.HelpText = "Copy the current selection to the clipboard using the selected Profile.";
            // The three navigation commands share one pattern: take the current selection's cell,
            // column or row, and move to it in another view.
            ViewNavigateCell = new RoutedRPSCommand("Move to Cell View", "Navigate: View - Cell", typeof(DirectCommands));
            ViewNavigateCell.ImageResource = "cell-export";
            ViewNavigateCell.HelpText = "Move to the selected cell in another view.";
            ViewNavigateColumn = new RoutedRPSCommand("Move to Column View", "Navigate: View - Column", typeof(DirectCommands));
            ViewNavigateColumn.ImageResource = "table-column-export";
            ViewNavigateColumn.HelpText = "Move to the selected column in another view.";
            ViewNavigateRow = new RoutedRPSCommand("Move to Row View", "Navigate: View - Row", typeof(DirectCommands));
            ViewNavigateRow.ImageResource = "table-row-export";
            ViewNavigateRow.HelpText = "Move to the selected row in another view.";
            DebugWindow = new RoutedRPSCommand("Debug Window", "Debug Window: Show", typeof(DirectCommands));
            DebugWindow.HelpText = "Show window for debug purposes.";
            #endregion
        }
        #endregion
    }
}
