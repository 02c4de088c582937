/*
 * Code-behind for the row-split panel that loads its XAML and exposes its DataContext as the typed
 * split view model, or null.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    public partial class SubRowTools_Split : UserControl
    {
        public SubRowTools_Split()
        {
            InitializeComponent();
        }

        public SubRowTools_SplitModel ViewModel
        {
            get { return DataContext as SubRowTools_SplitModel; }
        }
    }
}
