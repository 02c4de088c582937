using DataApp.Shared.WPFGUI.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportText
{
    /// <summary>
    /// Interaction logic for WindowImportText.xaml
    /// ("Import" as the Close parameter imports; anything else, or the window frame, cancels).
    /// </summary>
    public partial class WindowImportText : DialogOperationWindow
    {
        public WindowImportText()
        {
            InitializeComponent();
        }

        public WindowImportTextModel ViewModel => DataContext as WindowImportTextModel;
    }
}
