/*
 * Defines the view layout editor's commands as one set of static fields, so markup and code can
 * share the same instances. The static constructor builds the commands one after another. Each
 * gets a display name and this class as its owner type, then an optional keyboard shortcut, an
 * image resource key and help text. C# runs the static constructor before the first access to any
 * static member, so every field is filled before a caller can read it. No execution logic is
 * attached here: the commands carry only this metadata.
 */
using System.Windows.Input;

using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Commands
{
    /// <summary>
    /// Class to hold all the commands for the view layout window
    /// </summary>
    public static class ViewLayoutCommands
    {
        /// <summary>
        /// Command for Add Column
        /// </summary>
        public static RoutedRPSCommand AddColumn;
        /// <summary>
        /// Command for Insert Column
        /// </summary>
        public static RoutedRPSCommand InsertColumn;
        /// <summary>
        /// Command for Duplicate Column
        /// </summary>
        public static RoutedRPSCommand DuplicateColumn;
        /// <summary>
        /// Command Delete Column
        /// </summary>
        public static RoutedRPSCommand DeleteColumn;
        /// <summary>
        /// Command for Move Column Top
        /// </summary>
        public static RoutedRPSCommand MoveColumnTop;
        /// <summary>
        /// Command for Move Column Up
        /// </summary>
        public static RoutedRPSCommand MoveColumnUp;
        /// <summary>
        /// Command for Move Column Down
        /// </summary>
        public static RoutedRPSCommand MoveColumnDown;
        /// <summary>
        /// Command for Move Column Bottom
        /// </summary>
        public static RoutedRPSCommand MoveColumnBottom;
        /// <summary>
        /// Command for Column Detect Types
        /// </summary>
        public static RoutedRPSCommand ColumnsDetectTypes;
        /// <summary>
        /// Command for the reset of all columns
        /// </summary>
        public static RoutedRPSCommand ResetColumns;
        /// <summary>
        /// Display the quick guide
        /// </summary>
        public static RoutedRPSCommand ShowGuide;
        /// <summary>
        /// Apply only the current view
        /// </summary>
        public static RoutedRPSCommand LayoutApply;
        /// <summary>
        /// Apply the current view to all views in the current view
        /// </summary>
        public static RoutedRPSCommand LayoutApplyViews;
        /// <summary>
        /// Apply the current view to all docuements and views
        /// </summary>
        public static RoutedRPSCommand LayoutApplyDocuments;
        /// <summary>
        /// Save the current layout
        /// </summary>
        public static RoutedRPSCommand SaveLayout;
        /// <summary>
        /// Save the current layout as
        /// </summary>
        public static RoutedRPSCommand SaveLayoutAs;
        /// <summary>
        /// Save the current layout to the clipboard
        /// </summary>
        public static RoutedRPSCommand SaveLayoutClipboard;
        /// <summary>
        /// Save the current layout and close
        /// </summary>
        public static RoutedRPSCommand SaveCloseLayout;
        /// <summary>
        /// Close the window not saving any changes
        /// </summary>
        public static RoutedRPSCommand CloseLayout;

        /// <summary>
        /// Static Constructor
        /// </summary>
        static ViewLayoutCommands()
        {
            // Every command passes typeof(ViewLayoutCommands) as its owner type, tying all of them
            // to this class. The same pattern repeats for each field below: construct, add a
            // gesture, set the image, set the help text.
            AddColumn = new RoutedRPSCommand("Column Add", typeof(ViewLayoutCommands));
            // InputGestures is a list, so a command could take several shortcuts, but here each
            // command gets at most one.
            AddColumn.InputGestures.Add(new KeyGesture(Key.OemPlus, ModifierKeys.Control));
            AddColumn.ImageResource = "button-add-arrow-down-2";
            AddColumn.HelpText = "Add a new CSV Column";

            InsertColumn = new RoutedRPSCommand("Column Insert", typeof(ViewLayoutCommands));
            // Uses the same OemPlus key as AddColumn, and only the Shift modifier tells insert
            // apart from add. Changing either modifier could make the two shortcuts collide.
            InsertColumn.InputGestures.Add(new KeyGesture(Key.OemPlus, ModifierKeys.Shift));
            InsertColumn.ImageResource = "button-add-arrow-left-2";
            InsertColumn.HelpText = "Insert a new CSV Column";

            DuplicateColumn = new RoutedRPSCommand("Column Duplicate", typeof(ViewLayoutCommands));
            DuplicateColumn.InputGestures.Add(new KeyGesture(Key.D, ModifierKeys.Control));
            DuplicateColumn.ImageResource = "clipboard-copy";
            DuplicateColumn.HelpText = "Duplicate the selected Column";

            DeleteColumn = new RoutedRPSCommand("Column Delete", typeof(ViewLayoutCommands));
            // Control with OemMinus mirrors the Control with OemPlus shortcut for adding, pairing
            // delete with add as minus and plus.
            DeleteColumn.InputGestures.Add(new KeyGesture(Key.OemMinus, ModifierKeys.Control));
            DeleteColumn.ImageResource = "button-remove";
            DeleteColumn.HelpText = "Delete the currently selected Column";

            MoveColumnTop = new RoutedRPSCommand("Column Move Top", typeof(ViewLayoutCommands));
            // All four move commands use Alt. Home and End move to the extremes, and Up and Down
            // move a single step, which keeps them apart from the Control shortcuts used for
            // editing.
            MoveColumnTop.InputGestures.Add(new KeyGesture(Key.Home, ModifierKeys.Alt));
            MoveColumnTop.ImageResource = "double-angle-up";
            MoveColumnTop.HelpText = "Move the currently selected Column to the top";

            MoveColumnUp = new RoutedRPSCommand("Column Move Up", typeof(ViewLayoutCommands));
            MoveColumnUp.InputGestures.Add(new KeyGesture(Key.Up, ModifierKeys.Alt));
            MoveColumnUp.ImageResource = "angle-up";
            MoveColumnUp.HelpText = "Move the currently selected Column up";

            MoveColumnDown = new RoutedRPSCommand("Column Move Down", typeof(ViewLayoutCommands));
            MoveColumnDown.InputGestures.Add(new KeyGesture(Key.Down, ModifierKeys.Alt));
            MoveColumnDown.ImageResource = "angle-down";
            MoveColumnDown.HelpText = "Move the currently selected Column down";

            MoveColumnBottom = new RoutedRPSCommand("Column Move Bottom", typeof(ViewLayoutCommands));
            MoveColumnBottom.InputGestures.Add(new KeyGesture(Key.End, ModifierKeys.Alt));
            MoveColumnBottom.ImageResource = "double-angle-down";
            MoveColumnBottom.HelpText = "Move the currently selected Column to the bottom";

            // No input gesture is added, so this command can only be invoked from a control or
            // from code that references the field.
            ColumnsDetectTypes = new RoutedRPSCommand("Columns Detect Types", typeof(ViewLayoutCommands));
            ColumnsDetectTypes.ImageResource = "table-column-magic-wand";
            ColumnsDetectTypes.HelpText = "Automatically detect the column types.";

            ResetColumns = new RoutedRPSCommand("Columns Reset", typeof(ViewLayoutCommands));
            // Control+R resets every column at once, so it sits on a separate letter from the
            // single-column shortcuts.
            ResetColumns.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Control));
            ResetColumns.ImageResource = "data-import";
            ResetColumns.HelpText = "Reset the Columns to their defaults";

            ShowGuide = new RoutedRPSCommand("Show Guide", typeof(ViewLayoutCommands));
            ShowGuide.InputGestures.Add(new KeyGesture(Key.I, ModifierKeys.Control));
            ShowGuide.ImageResource = "button-info";
            ShowGuide.HelpText = "Show the home page quick guide";

            // The three apply commands share one image resource and have no shortcut. Only their
            // names and help text set them apart, and they are reachable only through controls or
            // code.
            LayoutApply = new RoutedRPSCommand("Layout Apply", typeof(ViewLayoutCommands));
            LayoutApply.ImageResource = "control-listview-browse";
            LayoutApply.HelpText = "Apply the Layout to the  current View";

            LayoutApplyViews = new RoutedRPSCommand("Layout Apply (Views)", typeof(ViewLayoutCommands));
            LayoutApplyViews.ImageResource = "control-listview-browse";
            LayoutApplyViews.HelpText = "Apply the Layout to all the Views in the current Document";

            LayoutApplyDocuments = new RoutedRPSCommand("Layout Apply (Documents)", typeof(ViewLayoutCommands));
            LayoutApplyDocuments.ImageResource = "control-listview-browse";
            LayoutApplyDocuments.HelpText = "Apply the Layout to all the open Documents and their Views";

            SaveLayout = new RoutedRPSCommand("Layout Save", typeof(ViewLayoutCommands));
            // Control+S saves. The Save As variant adds Alt to the same key, so both modifiers are
            // needed to reach it.
            SaveLayout.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
            SaveLayout.ImageResource = "save-filled";
            SaveLayout.HelpText = "Save the current Layout";

            SaveLayoutAs = new RoutedRPSCommand("Layout Save AS", typeof(ViewLayoutCommands));
            // The modifier flags are combined with a bitwise OR, so this gesture matches only when
            // Control and Alt are both held down together with S.
            SaveLayoutAs.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control | ModifierKeys.Alt));
            SaveLayoutAs.ImageResource = "save-filled";
            SaveLayoutAs.HelpText = "Save the current Layout";

            SaveLayoutClipboard = new RoutedRPSCommand("Layout Save to Clipboard", typeof(ViewLayoutCommands));
            // Follows the same Control plus Alt pattern as Save As, applied to the C key.
            SaveLayoutClipboard.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control | ModifierKeys.Alt));
            SaveLayoutClipboard.ImageResource = "folder-open-filled-clipboard";
            SaveLayoutClipboard.HelpText = "Save the current Layout to the Clipboard";

            SaveCloseLayout = new RoutedRPSCommand("Layout Save Close", typeof(ViewLayoutCommands));
            // Control+F4 saves and then closes, while plain F4 closes without saving. The two
            // differ only in the Control modifier, so removing it here would make both commands
            // share one gesture.
            SaveCloseLayout.InputGestures.Add(new KeyGesture(Key.F4, ModifierKeys.Control));
            SaveCloseLayout.ImageResource = "save-filled-close-window";
            SaveCloseLayout.HelpText = "Save the current Layout and close the window";

            CloseLayout = new RoutedRPSCommand("Layout Close", typeof(ViewLayoutCommands));
            // This is the only gesture without a modifier. WPF's KeyGesture accepts that for
            // function keys such as F4, but an unmodified letter key would make the constructor
            // throw NotSupportedException.
            CloseLayout.InputGestures.Add(new KeyGesture(Key.F4));
            // Like every ImageResource here, this is a plain string key; a typo is not caught
            // until something tries to resolve the image.
            CloseLayout.ImageResource = "close";
            CloseLayout.HelpText = "Close the window without saving any changes";
        }
    }
}
