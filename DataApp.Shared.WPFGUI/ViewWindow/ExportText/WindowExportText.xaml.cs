using System.ComponentModel;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText
{
    /// <summary>
    /// Interaction logic for WindowExportText.xaml
    /// </summary>
    public partial class WindowExportText : ThemeWindow
    {
        private bool _closing;

        public WindowExportText()
        {
            InitializeComponent();
            // "Export" as the parameter exports; anything else cancels.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose));
            Closing += Window_Closing;
        }

        public WindowExportTextModel ViewModel => DataContext as WindowExportTextModel;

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
        /// Closing by the window frame cancels the export.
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
