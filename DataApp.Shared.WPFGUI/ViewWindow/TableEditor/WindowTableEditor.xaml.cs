using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor
{
    /// <summary>
    /// Interaction logic for WindowTableEditor.xaml
    /// </summary>
    public partial class WindowTableEditor : ThemeWindow
    {
        public WindowTableEditor()
        {
            InitializeComponent();
            // "Save" as the parameter saves (the window stays open when the save is refused); anything else closes.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose));
        }

        public WindowTableEditorModel ViewModel => DataContext as WindowTableEditorModel;

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            bool? result = ViewModel?.CompleteOperation(e.Parameter as string);
            if (e.Parameter as string == "Save" && result != true)
            {
                return;
            }

            Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ViewModel?.CanCompleteOperation(e.Parameter as string) ?? true;
        }
    }
}
