/*
 * WPF user control code-behind that loads its XAML layout and exposes its data context as a typed
 * view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    /// <summary>
    /// Interaction logic for SubCellTools_CellFillStep.xaml
    /// </summary>
    public partial class SubCellTools_CellFillStep : UserControl
    {
        public SubCellTools_CellFillStep()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is unset or another type, so callers must check.
        /// </summary>
        public SubCellTools_CellFillStepModel ViewModel => this.DataContext as SubCellTools_CellFillStepModel;
    }
}
