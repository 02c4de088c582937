/*
 * Code-behind for the column select/create control: it exposes its DataContext as the view model
 * and forwards list box selection changes to the bound item collections. Each collection is told
 * which items were added to or removed from the selection, so its own selected flags follow what
 * the list box shows.
 */
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectCreate.Model;
using System.Linq;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewControl.ColumnSelectCreate
{
	public partial class ColumnSelectCreateControl : IViewModelContainer
	{
		public ColumnSelectCreateControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// This is a hard cast, so it throws if the DataContext is of another type; LocalViewModel
		/// uses "as" and gives null instead.
		/// </summary>
		public ColumnSelectCreateControlModel ViewModel { get => (ColumnSelectCreateControlModel)this.DataContext; }
		public BaseViewModel LocalViewModel { get => this.DataContext as BaseComponentViewModel; }

		/// <summary>
		/// If ItemsSource is not a ColumnItemCollection, the null-conditional calls are skipped and
		/// nothing is updated.
		/// </summary>
		private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			(((sender as ListBox)?.ItemsSource) as ColumnItemCollection)?.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnItem>(), e.RemovedItems.OfType<ColumnItem>());

			// When several items are deselected and none selected (for example, the whole
			// selection cleared), every item outside the list box's current SelectedItems is also
			// marked unselected.
			if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
			{
				(((sender as ListBox)?.ItemsSource) as ColumnItemCollection)?.UpdateViewItemsNotIn(((ListBox)sender).SelectedItems.OfType<ColumnItem>(), false);
			}
		}

		private void ListColumnsTarget_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			(((sender as ListBox)?.ItemsSource) as ColumnCreateItemCollection)?.UpdateVirtualisedViewItems(e.AddedItems.OfType<ItemSelect<ColumnCreateItem>>(), e.RemovedItems.OfType<ItemSelect<ColumnCreateItem>>());

			if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
			{
				(((sender as ListBox)?.ItemsSource) as ColumnCreateItemCollection)?.UpdateViewItemsNotIn(((ListBox)sender).SelectedItems.OfType<ItemSelect<ColumnCreateItem>>(), false);
			}
		}
	}
}
