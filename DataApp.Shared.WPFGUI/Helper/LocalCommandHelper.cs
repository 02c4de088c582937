using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.Helper
{
    /// <summary>
    /// The built-in WPF commands an editor binds, and the shortcuts WPF accepts for a command.
    /// </summary>
    public static class LocalCommandHelper
    {
        /// <summary>
        /// The built-in application commands (clipboard, delete, undo and redo) whose shortcuts the
        /// user may change.
        /// </summary>
        public static IList<RoutedCommand> ListAppCommands()
        {
            return new List<RoutedCommand>
            {
                ApplicationCommands.Cut,
                ApplicationCommands.Copy,
                ApplicationCommands.Paste,
                ApplicationCommands.Delete,
                ApplicationCommands.Undo,
                ApplicationCommands.Redo
            };
        }

        /// <summary>
        /// True where WPF can make a key gesture of the key and modifiers (a plain letter or digit
        /// needs Ctrl, Alt or Windows, for instance).
        /// </summary>
        public static bool IsValid(Key key, ModifierKeys modifiers)
        {
            if (key == Key.None)
            {
                return false;
            }

            try
            {
                new KeyGesture(key, modifiers);
                return true;
            }
            catch (NotSupportedException)
            {
                return false;
            }
        }
    }
}
