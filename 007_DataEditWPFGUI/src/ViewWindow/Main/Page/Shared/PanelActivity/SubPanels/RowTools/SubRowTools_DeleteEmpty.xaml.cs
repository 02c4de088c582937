/*
 * Code-behind for the view of the panel that deletes empty rows: it builds its XAML controls and
 * exposes its DataContext as the matching view model type.
 */
using System.Windows.Controls;
using WelmeLio.ApplicationCore.WPF.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    /// <summary>
    /// Interaction logic for SubRowTools_DeleteEmpty.xaml
    /// </summary>
    public partial class SubRowTools_DeleteEmpty : UserControl
    {
        //=====================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        //=====================================================================
        public SubRowTools_DeleteEmpty()
        {
            InitializeComponent();
        }

        //=====================================================================
        /// <summary>
        /// ViewModel
        /// </summary>
        //=====================================================================
        public SubRowTools_DeleteEmptyModel? ViewModel
        {
            get
            {
                // The "as" cast yields null instead of throwing when DataContext is unset or of
                // another type.
                return this.DataContext as SubRowTools_DeleteEmptyModel;
            }
        }
    }
}
