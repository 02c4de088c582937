/*
 * Code-behind for the sort panel: it loads its XAML and exposes DataContext as
 * PanelActivitySortModel, or null for any other type.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    public partial class PanelActivitySort
        : UserControl
    {
        public PanelActivitySort()
            : base()
        {
            this.InitializeComponent();
        }
        public PanelActivitySortModel ViewModel => this.DataContext as PanelActivitySortModel;
    }
}
