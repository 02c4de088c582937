/*
 * Gathers the routed commands the editor exposes into one list, built once in the static
 * constructor and served unchanged through CommandList. Commands come from the app command helper
 * and from ten static command classes. They are sorted by name without regard to case and wrapped
 * read-only so callers cannot add or remove entries. AddRange does not remove duplicates, so a
 * command returned by two sources appears twice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Command.Helper;
using DataApp.Shared.WPFGUI.Helper;

namespace DataEdit.WPFGUI.Commands.Macro
{
    /// <summary>
    /// Command macros
    /// </summary>
    public static class CommandMacros
    {
        /// <summary>
        /// Set only by the static constructor; readonly keeps the reference fixed after that.
        /// </summary>
        private static readonly ReadOnlyCollection<RoutedCommand> s_listCommands;
        static CommandMacros()
        {
            s_listCommands = ListCommands();
        }


        private static ReadOnlyCollection<RoutedCommand> ListCommands()
        {
            var commandList = new List<RoutedCommand>();

            commandList.AddRange(LocalCommandHelper.ListAppCommands());

            commandList.AddRange(CommandHelper.GetCommands(typeof(ApplicationExCommands)));

            commandList.AddRange(CommandHelper.GetCommands(typeof(CellCommands)));

            commandList.AddRange(CommandHelper.GetCommands(typeof(ColumnCommands)));
            commandList.AddRange(CommandHelper.GetCommands(typeof(ColumnViewCommands)));

            commandList.AddRange(CommandHelper.GetCommands(typeof(DocumentCommands)));

            commandList.AddRange(CommandHelper.GetCommands(typeof(GridViewCommands)));

            commandList.AddRange(CommandHelper.GetCommands(typeof(NavigationExCommands)));

            commandList.AddRange(CommandHelper.GetCommands(typeof(PanelCommands)));


            commandList.AddRange(CommandHelper.GetCommands(typeof(RowCommands)));
            commandList.AddRange(CommandHelper.GetCommands(typeof(RowViewCommands)));

            // Uses a current-culture comparison that ignores case, and List.Sort is unstable, so
            // commands whose names compare equal may end up in either order.
            commandList.Sort((left, right) => string.Compare(left.Name, right.Name, StringComparison.CurrentCultureIgnoreCase));
            return commandList.AsReadOnly();
        }

        public static ReadOnlyCollection<RoutedCommand> CommandList
        {
            get { return s_listCommands; }
        }


    }

}
