/*
 * WPF control code-behind that loads its XAML layout and exposes its data context as a typed view
 * model.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    using System.Windows.Controls;

    public partial class SubCellTools_CellFillCalculated : UserControl
    {
        public SubCellTools_CellFillCalculated()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is unset or holds another type, since the as cast does not throw.
        /// </summary>
        public SubCellTools_CellFillCalculatedModel ViewModel => DataContext as SubCellTools_CellFillCalculatedModel;
    }
}
