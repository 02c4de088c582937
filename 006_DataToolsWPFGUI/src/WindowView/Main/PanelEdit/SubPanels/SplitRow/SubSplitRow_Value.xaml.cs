/*
 * Code-behind for the column-value sub-panel; ViewModel is the DataContext cast, null for other
 * types.
 */
using System.Windows.Controls;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;

public partial class SubSplitRow_Value : UserControl
{
    public SubSplitRow_Value()
    {
        InitializeComponent();
    }

    public SubSplitRow_ValueModel? ViewModel => DataContext as SubSplitRow_ValueModel;
}
