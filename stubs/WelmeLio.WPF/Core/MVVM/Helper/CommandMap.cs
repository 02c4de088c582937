// Replacement for the framework's routed-command to view-model command bridge (WelmeLio.Core.MVVM); called members only.
using System;
using System.Windows.Input;

namespace WelmeLio.Core.MVVM.Helper
{
    /// <summary>
    /// Runs a view model's command from a window's routed command binding. The fixed parameter
    /// of the binding, when given, is passed instead of the routed command's own parameter.
    /// </summary>
    public static class CommandMap
    {
        /// <summary>A binding that runs the view model's command for the routed command (with the fixed parameter, when given).</summary>
        public static CommandBinding MapTo(ICommand routedCommand, ICommand command, object parameter = null)
        {
            return new CommandBinding(
                routedCommand,
                (sender, args) => Exceute(sender, args, command, parameter),
                (sender, args) => CanExceute(sender, args, command, parameter));
        }

        public static void Exceute(object sender, ExecutedRoutedEventArgs e, ICommand execute, object parameter = null)
        {
            object value = parameter ?? e.Parameter;
            if (execute != null && execute.CanExecute(value))
            {
                execute.Execute(value);
            }

            e.Handled = true;
        }

        public static void CanExceute(object sender, CanExecuteRoutedEventArgs e, ICommand canExecute, object parameter = null)
        {
            e.CanExecute = canExecute != null && canExecute.CanExecute(parameter ?? e.Parameter);
            e.Handled = true;
        }

        /// <summary>Runs a window's own handler for the routed command, handing it the fixed parameter.</summary>
        public static void Exceute(object sender, ExecutedRoutedEventArgs e, Action<object, ExecutedRoutedEventArgs, object> execute, object parameter = null)
        {
            execute?.Invoke(sender, e, parameter);
            e.Handled = true;
        }

        /// <summary>Asks a window's own test whether the routed command can run, handing it the fixed parameter.</summary>
        public static void CanExceute(object sender, CanExecuteRoutedEventArgs e, Func<object, CanExecuteRoutedEventArgs, object, bool> canExecute, object parameter = null)
        {
            e.CanExecute = canExecute != null && canExecute(sender, e, parameter);
            e.Handled = true;
        }
    }
}
