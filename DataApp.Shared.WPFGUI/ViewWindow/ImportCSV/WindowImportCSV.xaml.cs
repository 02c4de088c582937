using System.ComponentModel;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV
{
    /// <summary>
    /// Interaction logic for WindowImportCSV.xaml
    /// </summary>
    public partial class WindowImportCSV : ThemeWindow
    {
        private bool _closing;

        public WindowImportCSV()
        {
            InitializeComponent();
            // "Import" as the parameter imports; anything else cancels.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose));
            Closing += Window_Closing;
        }

        public WindowImportCSVModel ViewModel => DataContext as WindowImportCSVModel;

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            _closing = true;
            DialogResult = ViewModel?.CompleteOperation(e.Parameter as string);
            Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ViewModel?.CanCompleteOperation(e.Parameter as string) ?? true;
        }

        /// <summary>
        /// Closing by the window frame cancels the import.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_closing)
            {
                DialogResult = false;
            }
        }
    }
}
