using System.ComponentModel;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportText
{
    /// <summary>
    /// Interaction logic for WindowImportText.xaml
    /// </summary>
    public partial class WindowImportText : ThemeWindow
    {
        private bool _closing;

        public WindowImportText()
        {
            InitializeComponent();
            // "Import" as the parameter imports; anything else cancels.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose));
            Closing += Window_Closing;
        }

        public WindowImportTextModel ViewModel => DataContext as WindowImportTextModel;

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
