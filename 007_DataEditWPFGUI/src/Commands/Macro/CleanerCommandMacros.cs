using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using DataEdit.WPFGUI.Commands.Model;
using WelmeLio.Core.MVVM.Helper;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace DataEdit.WPFGUI.Commands.Macro
{
    /// <summary>
    /// Macro methods for cleaner command bind management.
    /// </summary>
    public static class CleanerCommandMacros
    {
        /// <summary>
        /// Updates cleaner commands on a window. Removes old, creates new, wires execute/canExecute.
        /// </summary>
        /// <param name="cleanerCommands">List of cleaner commands</param>
        /// <param name="window">Window to add CommandBindings to</param>
        /// <param name="commandExecute">ICommand callback for execution</param>
        /// <returns>List of created CleanerRoutedCommands</returns>
        public static List<CleanerRoutedCommand> UpdateCleanerCommands(
            this CleanerCommandCollection cleanerCommands,
            Window window, ICommand commandExecute)
        {
            var outputList = new List<CleanerRoutedCommand>();

            // Remove existing cleaner commands
            for (int i = 0; i < window.CommandBindings.Count;)
            {
                if (window.CommandBindings[i].Command is CleanerRoutedCommand)
                {
                    window.CommandBindings.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            foreach (CleanerCommand cleanerCommand in cleanerCommands)
            {
                // A routed command is created for every cleaner, valid or not, so the returned
                // list matches the collection in order and count.
                var routedCommand = new CleanerRoutedCommand(cleanerCommand, typeof(CleanerCommandMacros));

                // Invalid cleaners get no CommandBinding, so their commands do not run from this
                // window.
                if (cleanerCommand.IsValid)
                {
                    // Each lambda captures its own cleanerCommand, because the foreach variable is
                    // fresh on each pass in C# 5 and later.
                    CommandBinding commandBinding = new CommandBinding(
                        routedCommand,
                        (snd, args) => CommandMap.Exceute(snd, args, commandExecute, cleanerCommand),
                        (snd, args) => CommandMap.CanExceute(snd, args, commandExecute, cleanerCommand));

                    window.CommandBindings.Add(commandBinding);
                }

                outputList.Add(routedCommand);
            }

            return outputList;
        }
    }
}
