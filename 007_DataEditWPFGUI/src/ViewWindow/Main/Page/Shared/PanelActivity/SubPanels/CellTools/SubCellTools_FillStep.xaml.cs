/*
 * Code-behind that loads the fill-step panel's XAML and exposes its DataContext as the step model,
 * or null if it is another type.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools
{
    public partial class SubCellTools_FillStep : UserControl
    {
        public SubCellTools_FillStep() {
            InitializeComponent();
        }

        public SubCellTools_FillStepModel ViewModel => DataContext as SubCellTools_FillStepModel;
    }
}
