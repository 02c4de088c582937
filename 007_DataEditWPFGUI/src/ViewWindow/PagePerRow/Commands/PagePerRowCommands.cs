/*
 * Declares the routed commands of the page-per-row window and builds all of them once in the
 * static constructor. Each command gets a display name, this type as owner, an image resource key
 * and help text. Only the editor commands and the close command get default key gestures here.
 * GestureMacros collects these commands by passing this type to CommandHelper.GetCommands, so
 * gestures loaded from a file can be added to them.
 */
using WelmeLio.Core.WPFGUI.Command.Model;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Commands {

    /// <summary>
    /// This is the list of application shortcut commands.
    /// </summary>
    public static class PagePerRowCommands {
        /// <summary>
        /// The row add, duplicate and delete commands are given no default key gesture in the
        /// constructor below.
        /// </summary>
        public static RoutedRPSCommand RowAddAbove;
        public static RoutedRPSCommand RowAddBelow;
        public static RoutedRPSCommand RowAddAppend;
        public static RoutedRPSCommand RowDuplicateAbove;
        public static RoutedRPSCommand RowDuplicateBelow;
        public static RoutedRPSCommand RowDelete;
        /// <summary>
        /// Copy and CopyHTML share the same source (the current selection) and differ only in the
        /// clipboard format named in their help text.
        /// </summary>
        public static RoutedRPSCommand Copy;
        public static RoutedRPSCommand CopyHTML;

        // Used buttons Control+-/ Control++/ Control+Home/ Control+Left/ Control+Right/ Control+End/ Control+R/ Control+U/ F4
        public static RoutedRPSCommand EditorAdd;
        /// <summary>
        /// This field and the eight that follow are the commands that the comment above pairs with
        /// their shortcut keys.
        /// </summary>
        public static RoutedRPSCommand EditorRemove;
        public static RoutedRPSCommand EditorMoveFirst;
        public static RoutedRPSCommand EditorMovePrevious;
        public static RoutedRPSCommand EditorMoveNext;
        public static RoutedRPSCommand EditorMoveLast;
        public static RoutedRPSCommand EditorReset;
        public static RoutedRPSCommand EditorSave;
        /// <summary>
        /// The only command whose default gesture is a bare function key, with no modifier.
        /// </summary>
        public static RoutedRPSCommand ClosePagePerRow;
        /// <summary>
        /// Like the row commands, no default gesture is set for document save here.
        /// </summary>
        public static RoutedRPSCommand DocumentSave;

        /// <summary>
        /// A static constructor runs once, before the first use of any field of this class, so
        /// every field below is non-null by the time it is read.
        /// </summary>
        static PagePerRowCommands() {
            // Pattern for every command: create it with its display name and owner type, then set
            // ImageResource to an icon resource key and HelpText to the text shown to the user.
            RowAddAbove = new RoutedRPSCommand("Row Add Above", typeof(PagePerRowCommands));
            RowAddAbove.ImageResource = "table-row-add_2";
            RowAddAbove.HelpText = "Add a new Row above the current Row.";

            RowAddBelow = new RoutedRPSCommand("Row Add Below", typeof(PagePerRowCommands));
            RowAddBelow.ImageResource = "table-row-add";
            RowAddBelow.HelpText = "Add a new Row below the current Row.";

            RowAddAppend = new RoutedRPSCommand("Row Add Append", typeof(PagePerRowCommands));
            RowAddAppend.ImageResource = "table-row-arrow-down-2";
            RowAddAppend.HelpText = "Add a new Row to the end of the Table.";

            RowDuplicateAbove = new RoutedRPSCommand("Row Duplicate Above", typeof(PagePerRowCommands));
            RowDuplicateAbove.ImageResource = "table-row-documents_2";
            RowDuplicateAbove.HelpText = "Duplicate the current Row above their current position.";

            RowDuplicateBelow = new RoutedRPSCommand("Row Duplicate Below", typeof(PagePerRowCommands));
            RowDuplicateBelow.ImageResource = "table-row-documents";
            RowDuplicateBelow.HelpText = "Duplicate the current Row below their current position.";

            RowDelete = new RoutedRPSCommand("Row Delete", typeof(PagePerRowCommands));
            RowDelete.ImageResource = "table-row-delete";
            RowDelete.HelpText = "Delete the current Row.";

            Copy = new RoutedRPSCommand("Copy", typeof(PagePerRowCommands));
            Copy.ImageResource = "clipboard-copy";
            Copy.HelpText = "Copy the current selection to the clipboard.";

            CopyHTML = new RoutedRPSCommand("Copy HTML", typeof(PagePerRowCommands));
            CopyHTML.ImageResource = "clipboard-copy-blank-format-html";
            CopyHTML.HelpText = "Copy the current selection to the clipboard in HTML format.";

            EditorAdd = new RoutedRPSCommand("Add Row Editor", typeof(PagePerRowCommands));
            // Key.OemPlus is the plus key on the main keyboard, not the numeric keypad Add key, so
            // Ctrl with keypad plus does not match this gesture.
            EditorAdd.InputGestures.Add(new KeyGesture(Key.OemPlus, ModifierKeys.Control));//Control+YourGestureKey
            EditorAdd.ImageResource = "button-add";
            EditorAdd.HelpText = "Add a new Row Editor";

            EditorRemove = new RoutedRPSCommand("Remove Row Editor", typeof(PagePerRowCommands));
            // Key.OemMinus is likewise the main keyboard minus key, not the keypad Subtract key.
            EditorRemove.InputGestures.Add(new KeyGesture(Key.OemMinus, ModifierKeys.Control));//Control+YourGestureKey
            EditorRemove.ImageResource = "button-remove";
            EditorRemove.HelpText = "Delete the currently current Row Editor";

            EditorMoveFirst = new RoutedRPSCommand("Move Editor to the First Row", typeof(PagePerRowCommands));
            // Ctrl+Home and Ctrl+End (below) mirror the first and last row moves that RowNavigate
            // performs for the "first" and "last" parameters.
            EditorMoveFirst.InputGestures.Add(new KeyGesture(Key.Home, ModifierKeys.Control));//Control+YourGestureKey
            EditorMoveFirst.ImageResource = "double-angle-left";
            EditorMoveFirst.HelpText = "Move the Row Editor to the first Row in the Table.";

            EditorMovePrevious = new RoutedRPSCommand("Move Editor to the Previous Row", typeof(PagePerRowCommands));
            EditorMovePrevious.InputGestures.Add(new KeyGesture(Key.Left, ModifierKeys.Control));//Control+YourGestureKey
            EditorMovePrevious.ImageResource = "angle-left";
            EditorMovePrevious.HelpText = "Move the Row Editor to the Row before the current Row.";

            EditorMoveNext = new RoutedRPSCommand("Move Editor to the Next Row", typeof(PagePerRowCommands));
            EditorMoveNext.InputGestures.Add(new KeyGesture(Key.Right, ModifierKeys.Control));//Control+YourGestureKey
            EditorMoveNext.ImageResource = "angle-right";
            EditorMoveNext.HelpText = "Move the Row Editor to the Row after the current Row.";

            EditorMoveLast = new RoutedRPSCommand("Move Editor to the Last Row", typeof(PagePerRowCommands));
            EditorMoveLast.InputGestures.Add(new KeyGesture(Key.End, ModifierKeys.Control));//Control+YourGestureKey
            EditorMoveLast.ImageResource = "double-angle-right";
            EditorMoveLast.HelpText = "Move the Row Editor to the last Row in the Table.";

            EditorReset = new RoutedRPSCommand("Row Reset", typeof(PagePerRowCommands));
            // Reset reloads the editor fields from the source row, discarding edits that have not
            // been saved.
            EditorReset.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Control));//Control+YourGestureKey
            EditorReset.ImageResource = "data-import";
            EditorReset.HelpText = "Reset the Row Editor fields to the source Row field values.";

            EditorSave = new RoutedRPSCommand("Row Save", typeof(PagePerRowCommands));
            // Ctrl+U commits the editor fields back to the source row; it does not save the
            // document.
            EditorSave.InputGestures.Add(new KeyGesture(Key.U, ModifierKeys.Control));//Control+YourGestureKey
            EditorSave.ImageResource = "save-as-filled";
            EditorSave.HelpText = "Save the Row Editor fields to the source Row field.";

            ClosePagePerRow = new RoutedRPSCommand("Row Close", typeof(PagePerRowCommands));
            // WPF's KeyGesture accepts a key with no modifiers only for function keys like F4; a
            // plain letter key here would throw NotSupportedException.
            ClosePagePerRow.InputGestures.Add(new KeyGesture(Key.F4));
            ClosePagePerRow.ImageResource = "close";
            ClosePagePerRow.HelpText = "Close the window without saving any changes";

            // DocumentSave is the last command built; once the constructor ends, all command
            // fields are set.
            DocumentSave = new RoutedRPSCommand("Save Document", typeof(PagePerRowCommands));
            DocumentSave.ImageResource = "save-filled";
            DocumentSave.HelpText = "Save the existing Document.";
        } //Constructor ~ End
    } //Class ~ End
} //Namespace ~ End
