/*
 * Code-behind that loads the control's XAML and exposes the DataContext as a typed view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.RowTools
{
    /// <summary>
    ///     Interaction logic for SubSplitMerge_RowSplit.xaml
    /// </summary>
    public partial class SubSplitMerge_RowSplit : UserControl
    {
        public SubSplitMerge_RowSplit()
        {
            InitializeComponent();
        }
        /// <summary>
        /// This is null until a matching view model is assigned as DataContext, because "as" does
        /// not throw on a type mismatch.
        /// </summary>
        public SubSplitMerge_RowSplitModel ViewModel => this.DataContext as SubSplitMerge_RowSplitModel;
    }
}
