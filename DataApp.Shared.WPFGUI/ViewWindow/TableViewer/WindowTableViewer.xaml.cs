using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer
{
    /// <summary>
    /// Interaction logic for WindowTableViewer.xaml
    /// </summary>
    public partial class WindowTableViewer : ThemeWindow
    {
        public WindowTableViewer()
        {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, (sender, e) => Close()));
        }

        public WindowTableViewerModel ViewModel => DataContext as WindowTableViewerModel;
    }
}
