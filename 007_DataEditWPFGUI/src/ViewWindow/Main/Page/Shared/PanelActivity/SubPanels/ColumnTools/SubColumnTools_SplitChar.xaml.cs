/*
 * Code-behind for the character-split panel: it builds the XAML view and exposes its DataContext
 * as SubColumnTools_SplitCharModel, or null when the context is another type.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
{
    /// <summary>
    /// Interaction logic for SubColumnTools_SplitChar.xaml
    /// </summary>
    public partial class SubColumnTools_SplitChar : UserControl
    {
        public SubColumnTools_SplitChar()
        {
            InitializeComponent();
        }

        public SubColumnTools_SplitCharModel? ViewModel { get => DataContext as SubColumnTools_SplitCharModel; }
    }
}
