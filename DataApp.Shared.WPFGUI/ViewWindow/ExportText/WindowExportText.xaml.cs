using DataApp.Shared.WPFGUI.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText
{
    /// <summary>
    /// Interaction logic for WindowExportText.xaml
    /// ("Export" as the Close parameter exports; anything else, or the window frame, cancels).
    /// </summary>
    public partial class WindowExportText : DialogOperationWindow
    {
        public WindowExportText()
        {
            InitializeComponent();
        }

        public WindowExportTextModel ViewModel => DataContext as WindowExportTextModel;
    }
}
