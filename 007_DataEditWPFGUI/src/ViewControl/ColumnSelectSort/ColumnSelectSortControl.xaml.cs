/*
 * Code-behind for a WPF control with two list boxes, one of column items and one of sort items,
 * that pass selection changes on to the collections bound as their item sources. Each handler
 * sends the collection the items added and removed by the change. When a change removes more than
 * one item and adds none, the handler also resyncs the collection against the list box's current
 * selection. The accessors expose the DataContext as the typed view model.
 */
using System.Windows.Controls;
using System.Linq;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using DataEdit.WPFGUI.Model;
using WelmeLio.Core.MVVM.ViewModelListSync.Embellisher;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectSort
{
    public partial class ColumnSelectSortControl : IViewModelContainer{

        public ColumnSelectSortControl()
        {
            InitializeComponent();
     } 
        #region Accessors
        public ColumnSelectSortControlModel ViewModel
        {
            get
            {
                // This is a direct cast, so it throws InvalidCastException when DataContext holds
                // another type; a null DataContext gives null.
                return (ColumnSelectSortControlModel)DataContext;
            }
        }

        public BaseViewModel LocalViewModel
        {
            get
            {
                // The "as" cast returns null instead of throwing when DataContext is not a
                // BaseComponentViewModel.
                return DataContext as BaseComponentViewModel;
            }
        }

        #endregion

        #region Event Handlers

        private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            var collection = listBox?.ItemsSource as ColumnItemCollection;
            if (collection != null)
            {
                // OfType drops any added or removed entry that is not a ColumnItem. The handler
                // does nothing when ItemsSource is not a ColumnItemCollection.
                collection.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(), e.RemovedItems.OfType<ColumnItem>());

                // Example: a change with 0 added and 3 removed triggers the resync from
                // SelectedItems, while 0 added and 1 removed does not.
                if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1))
                {
                    // normal list shenanagains happening, resync
                    collection.UpdateViewItemsNotIn(listBox.SelectedItems.OfType<ColumnItem>(), false);
                }
            }
        }

        private void ListColumnsTarget_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            var collection = listBox?.ItemsSource as ColumnSortItemCollection;
            if (collection != null)
            {
                // Same flow as the source list, but the items are ItemSelect<ColumnSortItem>
                // wrappers rather than plain column items.
                collection.UpdateVirtualisedViewItems(e.AddedItems.OfType<ItemSelect<ColumnSortItem>>(), e.RemovedItems.OfType<ItemSelect<ColumnSortItem>>());
                if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1))
                {
                    // normal list shenanagains happening, resync
                    collection.UpdateViewItemsNotIn(listBox.SelectedItems.OfType<ItemSelect<ColumnSortItem>>(), false);
                }
            }
        }
        #endregion

    }
}
