/*
 * Code-behind for the cell changes side panel; it only loads the panel's markup.
 */
using System.Windows.Controls;

namespace DataStream.WPFGUI.WindowView.Preview.PanelsSide
{
    /// <summary>
    /// Interaction logic for PanelCellChanges.xaml
    /// </summary>
    public partial class PanelCellChanges : UserControl
    {
        public PanelCellChanges()
        {
            InitializeComponent();
        }
    }
}
