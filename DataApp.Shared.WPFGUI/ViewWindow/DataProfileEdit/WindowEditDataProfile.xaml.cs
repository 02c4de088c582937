using System.ComponentModel;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit
{
    /// <summary>
    /// Interaction logic for WindowEditDataProfile.xaml
    /// </summary>
    public partial class WindowEditDataProfile : ThemeWindow
    {
        private bool _closing;

        public WindowEditDataProfile()
        {
            InitializeComponent();
            // "Save" as the parameter stores the edited profiles before the window closes.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ActionClose));
            Closing += Window_Closing;
        }

        public WindowEditDataProfileModel ViewModel => DataContext as WindowEditDataProfileModel;

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            _closing = true;
            DialogResult = ViewModel?.CompleteOperation(e.Parameter as string);
            Close();
        }

        /// <summary>
        /// Closing by the window frame discards the edits.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_closing)
            {
                DialogResult = ViewModel?.CompleteOperation(null);
            }
        }
    }
}
