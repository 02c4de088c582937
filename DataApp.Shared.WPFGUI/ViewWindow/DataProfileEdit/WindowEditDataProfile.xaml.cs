using DataApp.Shared.WPFGUI.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit
{
    /// <summary>
    /// Interaction logic for WindowEditDataProfile.xaml
    /// ("Save" as the Close parameter stores the edited profiles; anything else, or the window frame, discards them).
    /// </summary>
    public partial class WindowEditDataProfile : DialogOperationWindow
    {
        public WindowEditDataProfile()
        {
            InitializeComponent();
        }

        public WindowEditDataProfileModel ViewModel => DataContext as WindowEditDataProfileModel;
    }
}
