/*
 * Code-behind of the graph viewer window: it binds Close to closing the window and exposes the
 * DataContext as its view model.
 */
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataEdit.WPFGUI.ViewWindow.GraphViewer
{
    /// <summary>
    /// Interaction logic for WindowGraphViewer.xaml
    /// </summary>
    public partial class WindowGraphViewer : ThemeWindow
    {
        public WindowGraphViewer()
        {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, (sender, e) => Close()));
        }

        public WindowGraphViewerModel ViewModel => DataContext as WindowGraphViewerModel;
    }
}
