/*
 * Code-behind for a column-pivot selection control that keeps three list boxes in step with the
 * collections they are bound to. Each selection-changed handler takes the list's ItemsSource,
 * passes that collection the items just added to and removed from the selection, and in one case
 * also passes it the full current selection. The view model lives in DataContext, and the two
 * properties expose it either strictly typed or loosely typed.
 */
using System.Linq;
using System.Windows.Controls;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectPivot.Model;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectPivot
{
    /// <summary>
    /// Interaction logic for ColumnSelectPivotControl.xaml
    /// </summary>
    public partial class ColumnSelectPivotControl : UserControl, IViewModelContainer
    {
        public ColumnSelectPivotControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Direct cast: throws if DataContext holds another type, but yields null when DataContext
        /// is null.
        /// </summary>
        public ColumnSelectPivotControlModel ViewModel
        {
            get { return (ColumnSelectPivotControlModel)DataContext; }
        }

        /// <summary>
        /// Uses "as", so any DataContext that is not a BaseComponentViewModel gives null instead of
        /// throwing.
        /// </summary>
        public BaseViewModel LocalViewModel
        {
            get { return DataContext as BaseComponentViewModel; }
        }

        private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox list = sender as ListBox;
            // The handler does nothing if the sender is not a ListBox or is bound to another
            // collection type.
            ColumnItemCollection sourceColumn = list?.ItemsSource as ColumnItemCollection;

            sourceColumn?.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(), e.RemovedItems.OfType<ColumnItem>());
            // Only when a change adds nothing and removes more than one item, the collection is
            // also told about every item still selected, with false as the second argument.
            if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1) && (sourceColumn != null)) sourceColumn.UpdateViewItemsNotIn(list.SelectedItems.OfType<ColumnItem>(), false);
        }

        private void ListColumnsTargetGroup_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox list = sender as ListBox;
            PivotItemGroupCollection column = list?.ItemsSource as PivotItemGroupCollection;

            column?.UpdateVirtualisedViewItems(e.AddedItems.OfType<ItemSelect<PivotItemGroup>>(), e.RemovedItems.OfType<ItemSelect<PivotItemGroup>>());
            // Same rule as the source list: a multi-item removal with no additions also sends the
            // remaining selection.
            if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1) && (column != null)) column.UpdateViewItemsNotIn(list.SelectedItems.OfType<ItemSelect<PivotItemGroup>>(), false);
        }

        private void ListColumnsTargetColumns_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox list = sender as ListBox;
            PivotItemColumnCollection column = list?.ItemsSource as PivotItemColumnCollection;

            column?.UpdateVirtualisedViewItems(e.AddedItems.OfType<ItemSelect<PivotItemColumn>>(), e.RemovedItems.OfType<ItemSelect<PivotItemColumn>>());
            if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1) && (column != null)) column.UpdateViewItemsNotIn(list.SelectedItems.OfType<ItemSelect<PivotItemColumn>>(), false);
        }
    }
}
