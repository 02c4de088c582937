/*
 * Declares the shared routed commands for the schema editor's column list and window actions. Each
 * command has a display name, SchemaCommands as its owner type, an image resource key and help
 * text. Thirteen of the sixteen commands also carry a key gesture. The commands hold only identity
 * and presentation, with no execution logic attached here, so whatever binds them decides what
 * they do and when they are enabled.
 */
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit.Commands
{
    public static class SchemaCommands
    {
        #region CommandsColumns
        /// <summary>
        /// Ctrl with the plus key adds a column, while the same key with Shift inserts one, so the
        /// two commands are distinguished only by the modifier.
        /// </summary>
        public static RoutedRPSCommand AddColumn                       = new("Column Add", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.OemPlus, ModifierKeys.Control) },
            ImageResource   = "button-add-arrow-down-2",
            HelpText        = "Add a new CSV Column"
        };
        public static RoutedRPSCommand InsertColumn                    = new("Column Insert", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.OemPlus, ModifierKeys.Shift) },
            ImageResource   = "button-add-arrow-left-2",
            HelpText        = "Insert a new CSV Column"
        };
        /// <summary>
        /// Only the empty variant of the three duplicate commands has a gesture (Ctrl+D). The three
        /// share the clipboard-copy image, so their names and help texts are what tell them apart.
        /// </summary>
        public static RoutedRPSCommand DuplicateColumnEmpty            = new("Column Duplicate - Empty", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.D, ModifierKeys.Control) },
            ImageResource   = "clipboard-copy",
            HelpText        = "Duplicate the selected Column and leave it empty"
        };
        /// <summary>
        /// With no input gesture, this command can only be triggered from a control bound to it.
        /// </summary>
        public static RoutedRPSCommand DuplicateColumnCopy             = new("Column Duplicate - Copy", typeof(SchemaCommands))
        {
            ImageResource   = "clipboard-copy",
            HelpText        = "Duplicate the selected Column with a copy of its content"
        };
        public static RoutedRPSCommand DuplicateColumnText             = new("Column Duplicate - Text", typeof(SchemaCommands))
        {
            ImageResource   = "clipboard-copy",
            HelpText        = "Duplicate the selected Column with a default text value"
        };
        /// <summary>
        /// Ctrl with the minus key mirrors Ctrl with plus used by AddColumn.
        /// </summary>
        public static RoutedRPSCommand DeleteColumn                    = new("Column Delete", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.OemMinus, ModifierKeys.Control) },
            ImageResource   = "button-remove",
            HelpText        = "Delete the currently selected Column"
        };
        /// <summary>
        /// The four move commands form a set on Alt: Home and End move a column to the ends, and Up
        /// and Down move it one step.
        /// </summary>
        public static RoutedRPSCommand MoveColumnTop                   = new("Column Move Top",  typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.Home, ModifierKeys.Alt) },
            ImageResource   = "double-angle-up",
            HelpText        = "Move the currently selected Column to the top"
        };
        public static RoutedRPSCommand MoveColumnUp                    = new("Column Move Up", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.Up, ModifierKeys.Alt) },
            ImageResource   = "angle-up",
            HelpText        = "Move the currently selected Column up"
        };
        public static RoutedRPSCommand MoveColumnDown                  = new("Column Move Down", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.Down, ModifierKeys.Alt) },
            ImageResource   = "angle-down",
            HelpText        = "Move the currently selected Column down"
        };
        public static RoutedRPSCommand MoveColumnBottom                = new("Column Move Bottom", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.End, ModifierKeys.Alt) },
            ImageResource   = "double-angle-down",
            HelpText        = "Move the currently selected Column to the bottom"
        };

        /// <summary>
        /// With no gesture, type detection is available only from bound controls.
        /// </summary>
        public static RoutedRPSCommand ColumnsDetectTypes              = new("Columns Detect Types", typeof(SchemaCommands))
        {
            ImageResource   = "table-column-magic-wand",
            HelpText        = "Automatically detect the column types."
        };
        /// <summary>
        /// Ctrl+R resets the columns; the data-import image is used for this reset.
        /// </summary>
        public static RoutedRPSCommand ResetColumns                    = new("Columns Reset", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.R, ModifierKeys.Control) },
            ImageResource   = "data-import",
            HelpText        = "Reset the Columns to their defaults"
        };
        public static RoutedRPSCommand ShowGuide                       = new("Show Guide", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.I, ModifierKeys.Control) },
            ImageResource   = "button-info",
            HelpText        = "Show the home page quick guide"
        };

        /// <summary>
        /// Ctrl+S saves and keeps the window open.
        /// </summary>
        public static RoutedRPSCommand SaveColumns                     = new("Columns Save", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.S, ModifierKeys.Control) },
            ImageResource   = "save-filled",
            HelpText        = "Save the current Columns"
        };
        /// <summary>
        /// Ctrl+F4 saves and closes, while plain F4 in CloseColumns closes without saving, so the
        /// Ctrl modifier decides whether changes are kept.
        /// </summary>
        public static RoutedRPSCommand SaveCloseColumns                = new("Columns Save Close", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.F4, ModifierKeys.Control) },
            ImageResource   = "save-filled-close-window",
            HelpText        = "Save the current Columns and close the window"
        };
        public static RoutedRPSCommand CloseColumns                    = new("Columns Close", typeof(SchemaCommands))
        {
            InputGestures   = { new KeyGesture(Key.F4) },
            ImageResource   = "close",
            HelpText        = "Close the window without saving any changes"
        };
        #endregion CommandsColumns
    }
}
