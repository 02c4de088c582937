using DataApp.Shared.WPFGUI.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV
{
    /// <summary>
    /// Interaction logic for WindowImportCSV.xaml
    /// ("Import" as the Close parameter imports; anything else, or the window frame, cancels).
    /// </summary>
    public partial class WindowImportCSV : DialogOperationWindow
    {
        public WindowImportCSV()
        {
            InitializeComponent();
        }

        public WindowImportCSVModel ViewModel => DataContext as WindowImportCSVModel;
    }
}
