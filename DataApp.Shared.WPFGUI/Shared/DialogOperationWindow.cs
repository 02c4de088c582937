using System.ComponentModel;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.Shared.Interface;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.Shared
{
    /// <summary>
    /// A dialog whose model (IDialogOperation) is asked to complete by ApplicationCommands.Close:
    /// its answer is the dialog result. Closing by the window frame cancels.
    /// </summary>
    public class DialogOperationWindow : ThemeWindow
    {
        private bool _closing;

        public DialogOperationWindow()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose));
            Closing += Window_Closing;
        }

        private IDialogOperation Operation => DataContext as IDialogOperation;

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            _closing = true;
            DialogResult = Operation?.CompleteOperation(e.Parameter as string);
            Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Operation?.CanCompleteOperation(e.Parameter as string) ?? true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_closing)
            {
                DialogResult = false;
            }
        }
    }
}
