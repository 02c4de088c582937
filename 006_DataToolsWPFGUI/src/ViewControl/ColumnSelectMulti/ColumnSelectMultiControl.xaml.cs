/*
 * Code-behind for a two-list column picker. It exposes its DataContext as the typed
 * ColumnSelectMultiControlModel. It also passes each ListBox selection change to the
 * ColumnItemCollection bound as that list's ItemsSource, so the items' own selection state follows
 * the ListBox. The source and target handlers do identical work.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataTools.WPFGUI.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;

namespace DataTools.WPFGUI.ViewControl.ColumnSelectMulti
{
    /// <summary>
    /// Interaction logic for ColumnSelectMultiControl.xaml
    /// </summary>
    public partial class ColumnSelectMultiControl : UserControl, IViewModelContainer
    {
        #region |  Constructors  |

        /// <summary>
        /// Constructor for <see cref="ColumnSelectMultiControl"/> objects.
        /// </summary>
        public ColumnSelectMultiControl()
        {
            InitializeComponent();
        }

        #endregion

        public ColumnSelectMultiControlModel ViewModel
        {
            // Direct cast: throws InvalidCastException if DataContext holds another type, and
            // returns null when DataContext is null.
            get { return (ColumnSelectMultiControlModel) DataContext; }
        }

        public BaseViewModel LocalViewModel
        {
            // Soft cast: yields null whenever DataContext is not a BaseComponentViewModel.
            get { return DataContext as BaseComponentViewModel; }
        }

        private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lb = sender as ListBox;
            // The handler does nothing if the sender is not a ListBox or its ItemsSource is not a
            // ColumnItemCollection.
            var model = lb?.ItemsSource as ColumnItemCollection;
            if (model != null)
            {
                model.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(), e.RemovedItems.OfType<ColumnItem>());
                // Applies only when nothing was added and more than one item was removed, such as
                // a bulk deselect. The ListBox's current SelectedItems are then passed with false,
                // so items outside them get updated as well.
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
                {
                    //Need to look for hanging selection state
                    model.UpdateViewItemsNotIn(lb.SelectedItems.OfType<ColumnItem>(), false);
                }
            }
        }

        private void ListColumnsTarget_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lb = sender as ListBox;
            var model = lb?.ItemsSource as ColumnItemCollection;
            if (model != null)
            {
                model.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(), e.RemovedItems.OfType<ColumnItem>());
                // Same rule as the source handler: a multi-item removal with no additions also
                // updates items outside the current SelectedItems.
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
                {
                    //Need to look for hanging selection state
                    model.UpdateViewItemsNotIn(lb.SelectedItems.OfType<ColumnItem>(), false);
                }
            }
        }
    }
}
