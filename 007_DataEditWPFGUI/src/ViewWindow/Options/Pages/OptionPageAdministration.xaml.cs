using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
{
    /// <summary>Interaction logic for OptionsPageAdministration.xaml</summary>
    public partial class OptionPageAdministration : UserControl
    {
        #region Construction

        /// <summary>Creates an instance of this object</summary>
        public OptionPageAdministration() {
            // This loads the XAML, which binds to the page model set as the DataContext.
            InitializeComponent();
        }

        #endregion

        /// <summary>Indicates the view model for this instance</summary>
        public OptionPageAdministrationModel ViewModel {
            // This throws an invalid cast if the DataContext is not an
            // OptionPageAdministrationModel.
            get { return (OptionPageAdministrationModel) DataContext; }
        }
    }
}
