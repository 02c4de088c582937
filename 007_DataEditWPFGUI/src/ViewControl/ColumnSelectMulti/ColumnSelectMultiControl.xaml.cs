/*
 * Code-behind for a two-list column picker: each list's selection changes are pushed into the
 * ColumnItemCollection bound as that list's ItemsSource, and the DataContext is exposed as the
 * view model.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataEdit.WPFGUI.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectMulti
{
    /// <summary>
    /// Interaction logic for ColumnSelectMultiControl.xaml
    /// </summary>
    public partial class ColumnSelectMultiControl : UserControl, IViewModelContainer
    {
        public ColumnSelectMultiControl()
        {
            InitializeComponent();
        }

        public ColumnSelectMultiControlModel ViewModel
        {
            // A hard cast, so this throws if the DataContext is not a
            // ColumnSelectMultiControlModel; LocalViewModel uses as and yields null instead.
            get { return (ColumnSelectMultiControlModel)DataContext; }
        }

        public BaseViewModel LocalViewModel
        {
            get { return DataContext as BaseComponentViewModel; }
        }

        private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores events from anything but a ListBox whose ItemsSource is a
            // ColumnItemCollection.
            if (!(sender is ListBox lstItem) || !(lstItem.ItemsSource is ColumnItemCollection col)) return;

            col.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(),
                e.RemovedItems.OfType<ColumnItem>());

            // When items are only removed, and more than one at once (for example three deselected
            // together), the collection is also told about every item outside the current
            // SelectedItems, passing false.
            if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
            {
                col.UpdateViewItemsNotIn(lstItem.SelectedItems.OfType<ColumnItem>(), false);
            }
        }

        private void ListColumnsTarget_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same handling as the source list, applied to the target list's own collection.
            if (!(sender is ListBox lstItem) || !(lstItem.ItemsSource is ColumnItemCollection col)) return;

            col.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(),
                e.RemovedItems.OfType<ColumnItem>());

            if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
            {
                col.UpdateViewItemsNotIn(lstItem.SelectedItems.OfType<ColumnItem>(), false);
            }
        }
    }
}
