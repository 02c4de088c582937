/*
 * Code-behind for the row-count sub-panel; ViewModel is the DataContext cast, null for other
 * types.
 */
using System.Windows.Controls;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;

public partial class SubSplitRow_Count : UserControl
{
    public SubSplitRow_Count()
    {
        InitializeComponent();
    }

    public SubSplitRow_CountModel? ViewModel => DataContext as SubSplitRow_CountModel;
}
