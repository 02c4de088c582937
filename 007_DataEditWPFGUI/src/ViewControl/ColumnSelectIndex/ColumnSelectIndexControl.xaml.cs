/*
 * Code-behind for a user control with two list boxes: one bound to a ColumnItemCollection and one
 * bound to a ColumnIndexItemCollection. Each selection change passes the added and removed items
 * to the bound collection, so that collection's own selection state follows the list.
 */
using System.Linq;
using System.Windows.Controls;
using DataEdit.WPFGUI.ViewControl.ColumnSelectIndex.Model;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectIndex;

/// <summary>
/// Interaction logic for ColumnSelectIndexControl.xaml
/// </summary>
public partial class ColumnSelectIndexControl : UserControl, WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces.IViewModelContainer
{
    public ColumnSelectIndexControl()
    {
        InitializeComponent();
    }

    public ColumnSelectIndexControlModel ViewModel => (ColumnSelectIndexControlModel)DataContext;

    /// <summary>
    /// The `as` cast gives null when DataContext is not that view-model type, whereas ViewModel
    /// above throws on a wrong type.
    /// </summary>
    public WelmeLio.Core.MVVM.EntityRelationship.Implimentation.BaseViewModel LocalViewModel => this.DataContext as WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel;
    private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is ListBox listBox && listBox.ItemsSource is DataEdit.WPFGUI.Model.ColumnItemCollection source)
        {
            source.UpdateVirtualisedViewItems(e.AddedItems.OfType<DataEdit.WPFGUI.Model.ColumnItem>(), e.RemovedItems.OfType<DataEdit.WPFGUI.Model.ColumnItem>());

            // With nothing added and several items removed at once, the items still selected are
            // also passed with false, so the collection can update every item outside them.
            if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
            {
                source.UpdateViewItemsNotIn(listBox.SelectedItems.OfType<DataEdit.WPFGUI.Model.ColumnItem>(), false);
            }
        }
    }

    private void ListColumnsTarget_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is ListBox listBox && listBox.ItemsSource is ColumnIndexItemCollection source)
        {
            source.UpdateVirtualisedViewItems(e.AddedItems.OfType<WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ColumnIndexItem>>(), e.RemovedItems.OfType<WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ColumnIndexItem>>());

            // Same rule as the source list: a multi-item removal with no additions also updates
            // every entry not in the remaining selection.
            if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
            {
                source.UpdateViewItemsNotIn(listBox.SelectedItems.OfType<WelmeLio.Core.MVVM.ViewModel.BoundTypes.ItemSelect<ColumnIndexItem>>(), false);
            }
        }
    }
}
