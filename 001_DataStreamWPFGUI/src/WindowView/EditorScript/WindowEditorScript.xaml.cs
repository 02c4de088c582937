/*
 * Code-behind of the script editor dialog. It binds ApplicationCommands.Close to the view model in
 * DataContext, which decides from the command parameter whether closing hands the script back.
 */
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataStream.WPFGUI.WindowView.EditorScript
{
    /// <summary>
    /// Interaction logic for WindowEditorScript.xaml
    /// </summary>
    public partial class WindowEditorScript : ThemeWindow
    {
        private CommandBindingCollection _routedCommandBindings;

        public WindowEditorScript()
        {
            InitializeComponent();

            // The bindings are added after InitializeComponent and go through the property, so the
            // window uses the same lazily built collection that the property exposes.
            CommandBindings.AddRange(RoutedCommandBindings);
        }

        public WindowEditorScriptModel ViewModel => (WindowEditorScriptModel)DataContext;

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                // Built on first access and reused on every later access.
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
            // "OK" hands the script back; any other parameter closes without it.
            DialogResult = ViewModel.CompleteOperation(e.Parameter as string);
            Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // Until DataContext holds the model, CanExecute keeps its default of false, so Close
            // stays disabled.
            if (ViewModel == null)
            {
                return;
            }
            // The "OK" parameter is enabled only while the model has parameters, while any other
            // parameter, such as null, is always enabled.
            e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
        }
    }
}
