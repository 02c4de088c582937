/*
 * Code-behind for a XAML user control: the constructor loads its markup, and its typed view model
 * is taken from the DataContext that the parent sets.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.RowTools
{
    /// <summary>
    ///     Interaction logic for SubSplitMerge_RowDeleteEmpty.xaml
    /// </summary>
    public partial class SubSplitMerge_RowDeleteEmpty : UserControl
    {
        public SubSplitMerge_RowDeleteEmpty()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The "as" cast yields null while DataContext is unset or holds another type, so callers
        /// must check for null.
        /// </summary>
        public SubSplitMerge_RowDeleteEmptyModel ViewModel => this.DataContext as SubSplitMerge_RowDeleteEmptyModel;
    }
}
