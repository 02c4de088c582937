using System.Windows.Controls;
using System.Windows.Input;

using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using System.Linq;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.FilterEdit.Model;
using WelmeLio.Core.MVVM.Command.Modifier;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Command.Model;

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
        CommandManager.AddExecutedHandler(this, OnEditCommandExecuted);
        CommandManager.AddCanExecuteHandler(this, OnEditCommandCanExecute);
    }
    #endregion

    #region Edit commands
    /// <summary>
    /// The model command that a list editor command of the XAML's buttons stands for in its place: apply on the
    /// source list adds the selected columns as text conditions ('As is'), formatted as value conditions (compared
    /// as their type), merged adds a group; apply on a chosen row (its delete image) removes that row; clear filter
    /// clears the search text. Cancel and return value have no counterpart in the model.
    /// </summary>
    private ICommand EditCommand(ICommand command, object parameter, out object modelParameter)
    {
        modelParameter = null;
        if (command is RoutedRPSCommand routed)
            command = routed.CommandSource;

        if (command == CMCommands.ApplyChanges)
            return parameter is FilterViewItem ? ViewModel?.CommandRemoveColumn : ViewModel?.CommandAddColumn;
        if (command == CMCommands.ApplyChanges_Formatted)
        {
            modelParameter = "value";
            return ViewModel?.CommandAddColumn;
        }
        if (command == CMCommands.ApplyChanges_Merged)
            return ViewModel?.CommandAddGroup;
        if (command == CMCommands.ClearFilter)
            return ViewModel?.CommandClearSearch;
        return null;
    }

    private void OnEditCommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        ICommand command = EditCommand(e.Command, e.Parameter, out object parameter);
        if (command == null)
            return;

        // A row's delete image removes that row: it becomes the selection the model removes.
        if (e.Parameter is FilterViewItem viewItem)
            ViewModel.ViewColumnsSort.SetSelectedItems(filter => filter == viewItem.Filter);
        CommandMap.Exceute(sender, e, command, parameter);
    }

    private void OnEditCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        ICommand command = EditCommand(e.Command, e.Parameter, out object parameter);
        if (command == null)
            return;

        // Any row's delete image is live; the model refuses the root row when it runs.
        e.CanExecute = (e.Parameter is FilterViewItem) || command.CanExecute(parameter ?? e.Parameter);
        e.Handled = true;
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
