/*
 * Code-behind for the pivot rows view; ViewModel is the DataContext as SubRowTools_PivotModel, or
 * null otherwise.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    public partial class SubRowTools_Pivot : UserControl
    {
        public SubRowTools_Pivot()
        {
            InitializeComponent();
        }

        public SubRowTools_PivotModel? ViewModel => this.DataContext as SubRowTools_PivotModel;
    }
}
