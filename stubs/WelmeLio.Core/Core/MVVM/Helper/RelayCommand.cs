// Replacement for the framework's delegate command (WelmeLio.Core.MVVM.Helper); called members only.
using System;
using System.Windows.Input;

namespace WelmeLio.Core.MVVM.Helper
{
    /// <summary>
    /// A command that runs an action with the command parameter and asks a predicate whether it
    /// can run. CanExecuteChanged follows the host's requery signal (the WPF host points
    /// RequerySuggestedAdd/Remove at its CommandManager).
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>Set by the host: hooks a handler to its global requery signal.</summary>
        public static Action<EventHandler> RequerySuggestedAdd;

        /// <summary>Set by the host: unhooks a handler from its global requery signal.</summary>
        public static Action<EventHandler> RequerySuggestedRemove;

        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                RequerySuggestedAdd?.Invoke(value);
            }
            remove
            {
                RequerySuggestedRemove?.Invoke(value);
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
