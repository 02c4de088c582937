/*
 * Code-behind for the merge rows view; ViewModel is the DataContext as SubRowTools_MergeModel, or
 * null otherwise.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    public partial class SubRowTools_Merge : UserControl
    {
        public SubRowTools_Merge()
        {
            InitializeComponent();
        }

        public SubRowTools_MergeModel? ViewModel => this.DataContext as SubRowTools_MergeModel;
    }
}
