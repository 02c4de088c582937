/*
 * Holds the command edit window's routed commands as shared static fields and builds each one
 * once, in the static constructor. Each command gets a display name, this class as its owner type,
 * and usually key gestures, an image resource key and help text. C# runs the static constructor
 * before any field here is first read, so callers never see a null field. When one of these
 * commands is handed to CommandHTMLCompiler.WriteCommand, its name, help text and key gestures
 * fill the three table columns.
 */
using WelmeLio.Core.WPFGUI.Command.Model;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.Commands;

/// <summary>
/// Declares our custom commands and their relations with gestures.
/// </summary>
public static class CommandEditCommands
{
    #region Command Declarations

    public static RoutedRPSCommand ClearFilter;
    public static RoutedRPSCommand MoveUp;
    public static RoutedRPSCommand MoveDown;
    public static RoutedRPSCommand AddShortcut;
    public static RoutedRPSCommand DeleteShortcut;
    public static RoutedRPSCommand AddCleanerCommand;
    public static RoutedRPSCommand DeleteCleanerCommand;
    public static RoutedRPSCommand ResetCommands;
    public static RoutedRPSCommand ImportCommands;
    public static RoutedRPSCommand ExportCommands;
    public static RoutedRPSCommand CopyHTML;
    public static RoutedRPSCommand ShowGuide;
    public static RoutedRPSCommand SaveCommands;
    public static RoutedRPSCommand SaveCloseCommands;
    public static RoutedRPSCommand CloseCommands;
    #endregion

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    static CommandEditCommands()
    {
        // ClearFilter sets only a Ctrl+D gesture. Its image resource and help text are left unset,
        // so an HTML export would show an empty description cell for it.
        ClearFilter = new RoutedRPSCommand("Clear Filter", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.D, ModifierKeys.Control) }
        };
        // The move pair uses Alt with the arrow keys. Up and Down differ only in the key, so
        // swapping one key swaps which way the selected item moves.
        MoveUp = new RoutedRPSCommand("Move Up", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.Up, ModifierKeys.Alt) },
            ImageResource = "angle-up",
            HelpText = "Move the currently selected item up"
        };
        MoveDown = new RoutedRPSCommand("Move Down", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.Down, ModifierKeys.Alt) },
            ImageResource = "angle-down",
            HelpText = "Move the currently selected item down"
        };
        // AddShortcut and AddCleanerCommand are both given Ctrl+OemPlus. Likewise, DeleteShortcut
        // and DeleteCleanerCommand are both given Ctrl+OemMinus.
        AddShortcut = new RoutedRPSCommand("Shortcut Add", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.OemPlus, ModifierKeys.Control) },
            ImageResource = "button-add",
            HelpText = "Add a new Shortcut"
        };
        DeleteShortcut = new RoutedRPSCommand("Shortcut Delete", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.OemMinus, ModifierKeys.Control) },
            ImageResource = "button-remove",
            HelpText = "Delete the currently selected Shortcut"
        };
        AddCleanerCommand = new RoutedRPSCommand("Cleaner Command Add", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.OemPlus, ModifierKeys.Control) },
            ImageResource = "cleaner-add",
            HelpText = "Add a new Cleaner Command"
        };
        DeleteCleanerCommand = new RoutedRPSCommand("Cleaner Command Delete", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.OemMinus, ModifierKeys.Control) },
            ImageResource = "cleaner-remove",
            HelpText = "Delete the currently selected Cleaner Command"
        };
        // ResetCommands binds Ctrl+R and reuses the same "data-import" image key that
        // ImportCommands sets below.
        ResetCommands = new RoutedRPSCommand("Commands Reset", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.R, ModifierKeys.Control) },
            ImageResource = "data-import",
            HelpText = "Reset the Commands to their defaults"

        };
        // ImportCommands, ExportCommands and CopyHTML add nothing to InputGestures, so their
        // gesture collections stay empty. For example, CommandHTMLCompiler's CellGestureOutput
        // finds no KeyGesture in them and writes an empty centred shortcut cell.
        ImportCommands = new RoutedRPSCommand("Import Commands", typeof(CommandEditCommands))
        {
            ImageResource = "data-import",
            HelpText = "Import Commands from a previously exported file"
        };
        ExportCommands = new RoutedRPSCommand("Export Commands", typeof(CommandEditCommands))
        {
            ImageResource = "data-export",
            HelpText = "Export Commands to a file for exchange or backup"
        };
        // This help text is what the "Description" column of the exported HTML table shows for
        // CopyHTML, after HTML encoding.
        CopyHTML = new RoutedRPSCommand("Selection as HTML", typeof(CommandEditCommands))
        {
            ImageResource =  "clipboard-copy-blank-format-html",
            HelpText = "Copy the commands to the clipboard in HTML format."
        };
        ShowGuide = new RoutedRPSCommand("Show Guide", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.I, ModifierKeys.Control) },
            ImageResource = "button-info",
            HelpText = "Show the home page quick guide"
        };
        SaveCommands = new RoutedRPSCommand("Commands Save", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.S, ModifierKeys.Control) },
            ImageResource = "save-filled",
            HelpText = "Save the current Commands"
        };
        // Save-and-close and plain close share F4 and differ only by the Control modifier. Ctrl+F4
        // keeps changes, while F4 alone discards them.
        SaveCloseCommands = new RoutedRPSCommand("Commands Save Close", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.F4, ModifierKeys.Control) },
            ImageResource = "save-filled-close-window",
            HelpText = "Save the current Commands and close the window"

        };
        // A KeyGesture with no modifier is accepted here because F4 is a function key; WPF rejects
        // most other keys without a modifier.
        CloseCommands = new RoutedRPSCommand("Commands Close", typeof(CommandEditCommands))
        {
            InputGestures = { new KeyGesture(Key.F4) },
            ImageResource = "close",
            HelpText = "Close the window without saving any changes"
        };
    }
    #endregion
}
