/*
 * Code-behind for the pivot panel: it builds the XAML view and exposes its DataContext as the
 * pivot view model, or null when the context is another type.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
{
    /// <summary>
    /// Interaction logic for SubColumnTools_Pivot.xaml
    /// </summary>
    public partial class SubColumnTools_Pivot : UserControl
    {
        public SubColumnTools_Pivot()
        {
            InitializeComponent();
        }

        public SubColumnTools_PivotModel? ViewModel { get => DataContext as SubColumnTools_PivotModel; }
    }
}
