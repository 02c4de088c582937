/*
 * Runs the token editor as a dialog. The Close command asks the view model to complete the
 * operation its parameter names, and the model's answer becomes the dialog result. The command
 * binding is built once, on first use, and copied into the window's bindings by the constructor.
 */
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.ViewWindow.EditorToken
{
    /// <summary>
    /// Interaction logic for WindowEditorToken.xaml
    /// </summary>
    public partial class WindowEditorToken : ThemeWindow
    {
        private CommandBindingCollection _routedCommandBindings;

        public WindowEditorToken()
        {
            InitializeComponent();

            // The bindings are copied only here, so anything added to RoutedCommandBindings later
            // does not reach the window.
            CommandBindings.AddRange(RoutedCommandBindings);
        }

        public WindowEditorTokenModel ViewModel => (WindowEditorTokenModel)DataContext;

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings == null)
                {
                    _routedCommandBindings = new CommandBindingCollection
                    {
                        new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose)
                    };
                }
                return _routedCommandBindings;
            }
        }

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            // "OK" hands the text back; any other parameter closes without it.
            DialogResult = ViewModel.CompleteOperation(e.Parameter as string);
            Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // Without a model, CanExecute keeps its default of false, so Close stays disabled
            // until the DataContext is set.
            if (ViewModel == null)
            {
                return;
            }
            e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
        }
    }
}
