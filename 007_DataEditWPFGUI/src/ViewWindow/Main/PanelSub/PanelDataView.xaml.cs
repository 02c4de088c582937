/*
 * Code-behind for the data view panel. It only builds the XAML content and exposes DataContext as
 * PanelDataViewModel, or null when the context is another type.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub
{
    // PanelDataView.xaml
    public partial class PanelDataView
    {
        #region Constructor
        public PanelDataView()
        {
            InitializeComponent();
        }
        #endregion
        #region Public members

        public PanelDataViewModel ViewModel
        {
            get
            {
                return this.DataContext as PanelDataViewModel;
            }
        }
        #endregion
    }
}
