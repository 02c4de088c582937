/*
 * Code-behind for the ratio sub-panel; ViewModel is the DataContext cast, null for other types.
 */
using System.Windows.Controls;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;

public partial class SubSplitRow_Ratio : UserControl
{
    public SubSplitRow_Ratio()
    {
        InitializeComponent();
    }

    public SubSplitRow_RatioModel? ViewModel => DataContext as SubSplitRow_RatioModel;
}
