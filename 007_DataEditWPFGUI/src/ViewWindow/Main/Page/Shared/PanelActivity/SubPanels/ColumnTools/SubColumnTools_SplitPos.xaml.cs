/*
 * Code-behind for a user control whose only added member exposes its DataContext as the
 * position-split model, or null for any other context type.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
{
    /// <summary>
    /// Interaction logic for SubColumnTools_SplitPos.xaml
    /// </summary>
    public partial class SubColumnTools_SplitPos : UserControl
    {
        public SubColumnTools_SplitPos()
        {
            InitializeComponent();
        }

        public SubColumnTools_SplitPosModel? ViewModel => DataContext as SubColumnTools_SplitPosModel;
    }
}
