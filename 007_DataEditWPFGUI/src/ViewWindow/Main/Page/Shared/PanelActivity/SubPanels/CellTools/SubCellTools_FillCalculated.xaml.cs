/*
 * Code-behind for a user control whose only added member exposes its DataContext as the
 * fill-calculated sub-panel model, or null when the context is another type.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools
{
    /// <summary>
    /// Interaction logic for SubCellTools_FillCalculated.xaml
    /// </summary>
    public partial class SubCellTools_FillCalculated : UserControl
    {
        public SubCellTools_FillCalculated()
        {
            InitializeComponent();
        }

        public SubCellTools_FillCalculatedModel? ViewModel => DataContext as SubCellTools_FillCalculatedModel;
    }
}
