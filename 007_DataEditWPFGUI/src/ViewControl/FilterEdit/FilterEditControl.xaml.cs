using System.Windows.Controls;

using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using System.Linq;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.FilterEdit.Model;

namespace DataEdit.WPFGUI.ViewControl.FilterEdit;

/// <summary>
/// Edit control that allows the filter in a data stream to be modified.
/// </summary>
/// <remarks>Also known as the 'Data Field Editor' in the UI</remarks>
public partial class FilterEditControl : IViewModelContainer
{
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public FilterEditControl()
    {
        InitializeComponent();
    }
    #endregion

    #region Privates
    /// <summary>
    /// Access to the <see cref="FilterEditControlModel"/> view model.
    /// </summary>
    public FilterEditControlModel ViewModel => (FilterEditControlModel)DataContext;
    #endregion

    #region IViewModelRuntimePropertyHost
    /// <summary>
    /// Identify our view model object.
    /// </summary>
    public BaseViewModel LocalViewModel => DataContext as BaseComponentViewModel;
    #endregion

    /// <summary>
    /// The source list is multi-select and virtualised. Selection is mirrored into the collection's
    /// items, so state for rows that are not realised is not lost.
    /// </summary>
    private void ListColumnsSource_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Source is a list box only
        if (sender is not ListBox owner)
            return;

        // See if this is just a data collection
        if (owner.ItemsSource is not ColumnItemCollection dataFieldItems)
            return;

        // Update the selection state of the items in the collection
        dataFieldItems.UpdateVirtualisedViewItems(
            e.AddedItems.OfType<ColumnItem>(),
            e.RemovedItems.OfType<ColumnItem>());

        // Ensure we have not lost track of any items if the user deletes a bunch of items at once
        if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1))
        {
            // Just ensure the real collection state is indicated here.
            dataFieldItems.UpdateViewItemsNotIn(owner.SelectedItems.OfType<ColumnItem>(), false);
        }
    }

    /// <summary>
    /// Same mirroring as the source list, for the chosen data fields.
    /// </summary>
    private void ListColumnsTarget_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Source is a list box only
        if (sender is not ListBox owner)
            return;

        // See if this is just a data collection
        if (owner.ItemsSource is not FilterViewItemCollection dataFieldItems)
            return;

        // Update the selection state of the items in the collection
        dataFieldItems.UpdateVirtualisedViewItems(
            e.AddedItems.OfType<FilterViewItem>(),
            e.RemovedItems.OfType<FilterViewItem>());

        // Ensure we have not lost track of any items if the user deletes a bunch of items at once
        if ((e.AddedItems.Count == 0) && (e.RemovedItems.Count > 1))
        {
            // Just ensure the real collection state is indicated here.
            dataFieldItems.UpdateViewItemsNotIn(owner.SelectedItems.OfType<FilterViewItem>(), false);
        }
    }
}
