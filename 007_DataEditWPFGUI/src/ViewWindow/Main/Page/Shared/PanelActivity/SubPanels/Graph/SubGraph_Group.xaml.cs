/*
 * Code-behind for a graph group panel that loads its XAML, exposes its DataContext as the typed
 * view model (null if the context is another type), and resets the summary combo box when its
 * selection binding fails.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph
{
    public partial class SubGraph_Group : UserControl
    {
        public SubGraph_Group()
        {
            InitializeComponent();
        }

        public SubGraph_GroupModel ViewModel
        {
            get { return DataContext as SubGraph_GroupModel; }
        }

        private void comboSummary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindingExpression bind = BindingOperations.GetBindingExpression(sender as ComboBox, Selector.SelectedValueProperty);
            // When the SelectedValue binding holds a validation or conversion error, UpdateTarget
            // re-reads the source, so the combo box shows the model's value again instead of the
            // rejected choice.
            if (bind.HasError)
                bind.UpdateTarget();
        }
    }
}
