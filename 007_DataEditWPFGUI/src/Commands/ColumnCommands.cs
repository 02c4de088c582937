/*
 * Defines the column-editing commands as shared static fields of a single static class. The static
 * constructor builds each command from a title, a "Group: Action" label and an owner type, then
 * sets its image key and help text. Because the constructor is explicit, the runtime runs it
 * before the first read of any field, so callers get fully set-up commands. The class attaches no
 * handlers: a command here carries only its names, its image key and its help text.
 */
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.Commands
{
    /// <summary>
    /// A static class cannot be instantiated, so every use goes through these fields by name, for
    /// example ColumnCommands.ColumnsDelete.
    /// </summary>
    public static class ColumnCommands
    {
        #region Types
        /// <summary>
        /// These fields are public and not readonly. Each stays null until the static constructor
        /// assigns it, and it has no other initializer.
        /// </summary>
        public static RoutedRPSCommand ColumnsEditSchema;
        public static RoutedRPSCommand ColumnsDetectTypes;
        public static RoutedRPSCommand ColumnsUpdateSchema;
        public static RoutedRPSCommand ColumnRename;
        /// <summary>
        /// ColumnsMoveShow only shows the move panel. The four commands after it do the First,
        /// Left, Right and Last moves, and by their help text they change the document schema. The
        /// same-named commands in ColumnViewCommands change only the current view.
        /// </summary>
        public static RoutedRPSCommand ColumnsMoveShow;
        public static RoutedRPSCommand ColumnsMoveFirst;
        public static RoutedRPSCommand ColumnsMoveLeft;
        public static RoutedRPSCommand ColumnsMoveRight;
        public static RoutedRPSCommand ColumnsMoveLast;
        public static RoutedRPSCommand ColumnsAddLeft;
        public static RoutedRPSCommand ColumnsAddRight;
        public static RoutedRPSCommand ColumnsAddAppend;
        public static RoutedRPSCommand ColumnsDuplicateLeft;
        public static RoutedRPSCommand ColumnsDuplicateRight;
        public static RoutedRPSCommand ColumnsDelete;
        public static RoutedRPSCommand ColumnsClear;
        public static RoutedRPSCommand ColumnsDeleteEmpty;
        #endregion

        #region Constructors
        /// <summary>
        /// The runtime runs this once, before the first access to any field of the class. Each
        /// command takes three statements: construct it, then set ImageResource, then set HelpText.
        /// A field is only complete once all three have run.
        /// </summary>
        static ColumnCommands()
        {
            #region Column Commands
            // The arguments are a title, a "Columns: Action" label and an owner type, in the same
            // order for every command here.
            ColumnsEditSchema = new RoutedRPSCommand("Edit Document Schema", "Columns: Edit Schema", typeof(ColumnCommands));
            // ImageResource holds a key string, not an image. Keys can repeat across classes:
            // "double-angle-left" also serves ColumnsViewMoveFirst.
            ColumnsEditSchema.ImageResource = "table-column-edit-filled";
            ColumnsEditSchema.HelpText = "Edit the Column schema for this document.";
            ColumnsDetectTypes = new RoutedRPSCommand("Detect Column Types", "Columns: Detect Types", typeof(ColumnCommands));
            ColumnsDetectTypes.ImageResource = "table-column-magic-wand";
            ColumnsDetectTypes.HelpText = "Automatically detect the column types.";
            ColumnsUpdateSchema = new RoutedRPSCommand("Update Column Schema", "Columns: Update Schema", typeof(ColumnCommands));
            ColumnsUpdateSchema.ImageResource = "table-column-link";
            ColumnsUpdateSchema.HelpText = "Update the Column schema for this document from the current view.";
            // This is the only singular command ("Column: Rename"), which matches its help text
            // acting on one selected Column.
            ColumnRename = new RoutedRPSCommand("Rename Column", "Column: Rename", typeof(ColumnCommands));
            ColumnRename.ImageResource = "rename";
            ColumnRename.HelpText = "Rename the selected Column.";
            ColumnsMoveShow = new RoutedRPSCommand("Move Column(s) Show", "Move Panel: Columns - Show", typeof(ColumnViewCommands));
            ColumnsMoveShow.ImageResource = "table-column-arrow-left-right";
            ColumnsMoveShow.HelpText = "Show the Columns(s) move panel.";
            ColumnsMoveFirst = new RoutedRPSCommand("Move Column(s) First", "Columns: Move - First", typeof(ColumnViewCommands));
            ColumnsMoveFirst.ImageResource = "double-angle-left";
            ColumnsMoveFirst.HelpText = "Move the selected Column(s) First in the document schema.";
            ColumnsMoveLeft = new RoutedRPSCommand("Move Column(s) Left", "Columns: Move - Left", typeof(ColumnViewCommands));
            ColumnsMoveLeft.ImageResource = "angle-left";
            ColumnsMoveLeft.HelpText = "Move the selected Column(s) left in the document schema.";
            ColumnsMoveRight = new RoutedRPSCommand("Move Column(s) Right", "Columns: Move - Right", typeof(ColumnViewCommands));
            ColumnsMoveRight.ImageResource = "angle-right";
            ColumnsMoveRight.HelpText = "Move the selected Column(s) right in the document schema.";
            ColumnsMoveLast = new RoutedRPSCommand("Move Column(s) Last", "Columns: Move - Last", typeof(ColumnViewCommands));
            ColumnsMoveLast.ImageResource = "double-angle-right";
            ColumnsMoveLast.HelpText = "Move the selected Column(s) Last in the document schema.";
            // The three Add commands differ only in where the new columns go: left of the
            // selection, right of it, or at the end of the document. By the help text, the number
            // added equals the number of columns the selection spans, so selecting 3 columns adds
            // 3.
            ColumnsAddLeft = new RoutedRPSCommand("Add Column(s) Left", "Columns: Add - Left", typeof(ColumnCommands));
            ColumnsAddLeft.ImageResource = "table-column-add";
            ColumnsAddLeft.HelpText = "Add the number of Columns included in the current selection, to the left of them.";
            ColumnsAddRight = new RoutedRPSCommand("Add Column(s) Right", "Columns: Add - Right", typeof(ColumnCommands));
            ColumnsAddRight.ImageResource = "table-column-add_2";
            ColumnsAddRight.HelpText = "Add the number of Columns included in the current selection, to the right of them.";
            ColumnsAddAppend = new RoutedRPSCommand("Add Column(s) Append", "Columns: Add - Append", typeof(ColumnCommands));
            ColumnsAddAppend.ImageResource = "table-column-arrow-right-2";
            ColumnsAddAppend.HelpText = "Add the number of Columns included in the current selection, to the right of the document.";
            // The duplicate pair follows the same rule as the Add pair: as many copies as selected
            // columns, placed left or right of them.
            ColumnsDuplicateLeft = new RoutedRPSCommand("Duplicate Column(s) Left", "Columns: Duplicate - Left", typeof(ColumnCommands));
            ColumnsDuplicateLeft.ImageResource = "table-column-documents";
            ColumnsDuplicateLeft.HelpText = "Duplicate the number of Columns included in the current selection, to the left of them.";
            ColumnsDuplicateRight = new RoutedRPSCommand("Duplicate Column(s) Right", "Columns: Duplicate - Right", typeof(ColumnCommands));
            ColumnsDuplicateRight.ImageResource = "table-column-documents_2";
            ColumnsDuplicateRight.HelpText = "Duplicate the number of Columns included in the current selection, to the right of them.";
            ColumnsDelete = new RoutedRPSCommand("Delete Column(s)", "Columns: Delete", typeof(ColumnCommands));
            ColumnsDelete.ImageResource = "table-column-delete";
            ColumnsDelete.HelpText = "Delete the Columns included in the current selection.";
            // Going by their help texts, Clear empties the content of the selected columns but
            // keeps them, while ColumnsDelete removes them.
            ColumnsClear = new RoutedRPSCommand("Clear Column(s)", "Columns: Clear", typeof(ColumnCommands));
            ColumnsClear.ImageResource = "table-column-eraser";
            ColumnsClear.HelpText = "Clear the content of the selected Column(s).";
            // This removes columns with no text from the document schema. ColumnsViewHideEmpty
            // only hides such columns in the current view.
            ColumnsDeleteEmpty = new RoutedRPSCommand("Delete Empty Column(s)", "Columns: Delete - Empty", typeof(ColumnCommands));
            ColumnsDeleteEmpty.ImageResource = "table-column_2";
            ColumnsDeleteEmpty.HelpText = "Delete all the Columns containing no text from the document schema.";
            #endregion
        }
        #endregion
    }
}
