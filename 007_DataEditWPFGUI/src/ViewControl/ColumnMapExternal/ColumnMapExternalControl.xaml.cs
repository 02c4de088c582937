using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataEdit.WPFGUI.Model;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;

namespace DataEdit.WPFGUI.ViewControl.ColumnMapExternal
{
    /// <summary>
    /// Interaction logic for ColumnMapExternalControl.xaml
    /// </summary>
    public partial class ColumnMapExternalControl : UserControl, IViewModelContainer
    {
        /// <summary>Default Constructor.</summary>
        public ColumnMapExternalControl()
        {
            InitializeComponent();
        }

        /// <summary>Gets the ViewModel.</summary>
        public ColumnMapExternalControlModel ViewModel
        {
            // Throws if DataContext is set to another type; LocalViewModel below returns null
            // instead.
            get { return ((ColumnMapExternalControlModel)DataContext); }
        }

        /// <summary>Our IViewModelContainer interface access to the base object interface.</summary>
        public BaseViewModel LocalViewModel
        {
            get
            {
                return DataContext as WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel;
            }
        }

        /// <summary>Handle a column Source <see cref="ListBox"/> selection changes.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Selection changed arguments.</param>
        /// <remarks>
        /// <para>We update the view items with a call to <see cref="ColumnItemCollection.UpdateVirtualisedViewItems"/>.</para>
        /// <para>Handles the special case where several selected items are removed at once, the deselect of those
        /// items is completed with a call to <see cref="ColumnItemCollection.UpdateViewItemsNotIn"/>.</para>
        /// </remarks>
        private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (( sender is ListBox listBox) && (listBox.ItemsSource is ColumnItemCollection vum))
            {
                // Added and removed items are passed to the collection because, with
                // virtualisation, only realised items carry selection state in the view.
                vum.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(), e.RemovedItems.OfType<ColumnItem>());
                // A single event that removes several items and adds none is taken to be a bulk
                // deselect.
                if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1))
                {// the select count deselects, for some reason, just deselects one at a time so we have
                    // to manage the additional (non selected) deselect items.
                    vum.UpdateViewItemsNotIn(listBox.SelectedItems.OfType<ColumnItem>(),false);
                }
            }
        }

        /// <summary>Handle a Target source <see cref="ListBox"/> selection changes.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Selection changed arguments.</param>
        /// <remarks>
        /// <para>We update the view items with a call to <see cref="ColumnItemCollection.UpdateVirtualisedViewItems"/>.</para>
        /// <para>Handles the special case where several selected items are removed at once, the deselect of those
        /// items is completed with a call to <see cref="ColumnItemCollection.UpdateViewItemsNotIn"/>.</para>
        /// </remarks>
        private void ListColumnsTarget_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender is ListBox listBox) && (listBox.ItemsSource is ColumnItemCollection vum))
            {
                // Same handling as the source list, since both lists bind a ColumnItemCollection.
                vum.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(), e.RemovedItems.OfType<ColumnItem>());
                if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1))
                {// the select count deselects, for some reason, just deselects one at a time so we have
                    // to manage the additional (non selected) deselect items.
                    vum.UpdateViewItemsNotIn(listBox.SelectedItems.OfType<ColumnItem>(),false);
                }
            }
        }
    }
}
