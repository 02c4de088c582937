/*
 * Code-behind for a panel that lists columns: it maps routed column commands onto view-model
 * commands, keeps the column collection's view items in step with the list's selection, and
 * answers two mediator messages. The constructor adds the command bindings, registers the
 * show-index handler with the application-wide mediator and hooks the lifecycle events. Each data
 * context change registers the activate-area handler on the view model's own mediator. Unloading
 * detaches the handlers and unregisters from the application mediator, then arms a one-shot reload
 * handler that restores them.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataEdit.Engine.Actions.Constant;
using Activity = DataEdit.Engine.Actions.Constant.Activity;
using Execution = DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Model;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub;

/// <summary>
/// Interaction logic for PanelViewLayout.xaml
/// </summary>
public partial class PanelViewLayout
{
    #region Field

    /// <summary>
    /// Filled on the first read of ViewCommandBindings, so every later read returns the same
    /// collection.
    /// </summary>
    private CommandBindingCollection _commandBindings;

    #endregion

    #region Constructor

    public PanelViewLayout()
    {
        InitializeComponent();

        // Adding the bindings to the panel's own CommandBindings lets routed column commands
        // raised inside the panel reach these handlers.
        CommandBindings.AddRange(ViewCommandBindings);

        // Registered with the application-wide mediator; View_Unloaded removes it and
        // View_Reloaded adds it back.
        ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(
            sender: this,
            function: MsgShowIndex_Handler);

        Loaded += View_Loaded;
        DataContextChanged += View_DataContextChanged;
        Unloaded += View_Unloaded;
    }

    private void View_Loaded(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// On each data context change the context is resolved through ModelHelper; only an
    /// IViewModelMain gets the activate-area handler registered on its mediator, and any other
    /// context does nothing.
    /// </summary>
    private void View_DataContextChanged(
        object sender,
        DependencyPropertyChangedEventArgs e) => (ModelHelper.ResolveContext(this) as IViewModelMain)?
        .Mediator.Register<MsgActivateArea>(this, MsgActivateArea_Handler);

    /// <summary>
    /// Detaches all three lifecycle handlers and unregisters the panel from the application
    /// mediator.
    /// </summary>
    private void View_Unloaded(object sender, RoutedEventArgs e)
    {
        Loaded -= View_Loaded;
        DataContextChanged -= View_DataContextChanged;
        Unloaded -= View_Unloaded;

        ApplicationInstance.Current.Mediator.UnRegister(this);
        // View_Loaded was just removed, so on the next load only View_Reloaded runs.
        Loaded += View_Reloaded;
    }

    /// <summary>
    /// A view loaded again after unloading takes back what unloading removed.
    /// </summary>
    private void View_Reloaded(object sender, RoutedEventArgs e)
    {
        // Removing itself first makes this run once per unload; View_Loaded is not re-added.
        Loaded -= View_Reloaded;
        ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(
            sender: this,
            function: MsgShowIndex_Handler);
        // Restored so that later data context changes register the activate-area handler again.
        DataContextChanged += View_DataContextChanged;
        Unloaded += View_Unloaded;
    }

    #endregion

    #region Property

    /// <summary>
    /// Null when DataContext is not a PanelViewLayoutModel; the command lambdas then hand
    /// CommandMap a null command.
    /// </summary>
    public PanelViewLayoutModel? ViewModel => DataContext as PanelViewLayoutModel;

    #endregion

    #region Command field

    public CommandBindingCollection ViewCommandBindings
    {
        get
        {
            // Seven bindings, each pairing a routed command with a view-model command and a fixed
            // parameter: hide and show both use CommandColumnsViewShow with false and true, the
            // four moves use CommandMoveColumns with First, Left, Right and Last, and freeze uses
            // CommandColumnFreeze with true. ViewModel is read inside the lambdas when they run,
            // so a later data context change takes effect without rebuilding the collection.
            _commandBindings ??= new CommandBindingCollection
            {
                new CommandBinding(
                    command: ColumnViewCommands.ColumnsViewHide,
                    executed: (sender, args) => CommandMap.Exceute(
                        sender: sender,
                        e: args,
                        execute: ViewModel?.CommandColumnsViewShow,
                        parameter: false),
                    canExecute: (sender, args) => CommandMap.CanExceute(
                        sender: sender,
                        e: args,
                        canExecute: ViewModel?.CommandColumnsViewShow,
                        parameter: false)),

                new CommandBinding(
                    command: ColumnViewCommands.ColumnsViewShow,
                    executed: (sender, args) => CommandMap.Exceute(
                        sender: sender,
                        e: args,
                        execute: ViewModel?.CommandColumnsViewShow,
                        parameter: true),
                    canExecute: (sender, args) => CommandMap.CanExceute(
                        sender: sender,
                        e: args,
                        canExecute: ViewModel?.CommandColumnsViewShow,
                        parameter: true)),

                new CommandBinding(
                    command: ColumnViewCommands.ColumnsViewMoveFirst,
                    executed: (sender, args) => CommandMap.Exceute(
                        sender: sender,
                        e: args,
                        execute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.First),
                    canExecute: (sender, args) => CommandMap.CanExceute(
                        sender: sender,
                        e: args,
                        canExecute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.First)),

                new CommandBinding(
                    command: ColumnViewCommands.ColumnsViewMoveLeft,
                    executed: (sender, args) => CommandMap.Exceute(
                        sender: sender,
                        e: args,
                        execute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.Left),
                    canExecute: (sender, args) => CommandMap.CanExceute(
                        sender: sender,
                        e: args,
                        canExecute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.Left)),

                new CommandBinding(
                    command: ColumnViewCommands.ColumnsViewMoveRight,
                    executed: (sender, args) => CommandMap.Exceute(
                        sender: sender,
                        e: args,
                        execute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.Right),
                    canExecute: (sender, args) => CommandMap.CanExceute(
                        sender: sender,
                        e: args,
                        canExecute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.Right)),

                new CommandBinding(
                    command: ColumnViewCommands.ColumnsViewMoveLast,
                    executed: (sender, args) => CommandMap.Exceute(
                        sender: sender,
                        e: args,
                        execute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.Last),
                    canExecute: (sender, args) => CommandMap.CanExceute(
                        sender: sender,
                        e: args,
                        canExecute: ViewModel?.CommandMoveColumns,
                        parameter: Activity.MovementHorizontal.Last)),

                new CommandBinding(
                    command: ColumnViewCommands.ColumnsViewFreeze,
                    executed: (sender, args) => CommandMap.Exceute(
                        sender: sender,
                        e: args,
                        execute: ViewModel?.CommandColumnFreeze,
                        parameter: true),
                    canExecute: (sender, args) => CommandMap.CanExceute(
                        sender: sender,
                        e: args,
                        canExecute: ViewModel?.CommandColumnFreeze,
                        parameter: true))
            };
            return _commandBindings;
        }
    }

    #endregion

    #region Event method

    private void ListColumns_OnSelectionChanged(
        object sender,
        SelectionChangedEventArgs e)
    {
        if (sender is ListBox { ItemsSource: ColumnViewItemCollection columnViewItems })
        {
            // Passes the newly selected and newly deselected column items to the collection;
            // OfType drops any entry that is not a ColumnViewItem.
            columnViewItems.UpdateVirtualisedViewItems(e.AddedItems.OfType<ColumnViewItem>(),
                e.RemovedItems.OfType<ColumnViewItem>());

            // Covers a deselection of several items at once with nothing added, e.g. clearing
            // three selected items gives 0 added and 3 removed; the collection is then also given
            // the list's current SelectedItems with false.
            if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
            {
                columnViewItems.UpdateViewItemsNotIn(
                    ((ListBox)sender).SelectedItems.OfType<ColumnViewItem>(), false);
            }
        }
    }

    #endregion

    #region Mediation

    private bool MsgShowIndex_Handler(
        object sender,
        MsgShowIndex message)
    {
        // Only valid item indices scroll: with 5 items, indices 0 to 4 are used, while -1 or 5 are
        // ignored.
        if (message.Index >= 0 && message.Index < listColumns.Items.Count)
        {
            listColumns.ScrollIntoView(listColumns.Items[message.Index]);
        }

        // Returns true whether or not the index was in range.
        return true;
    }

    private bool MsgActivateArea_Handler(object sender, MsgActivateArea message)
    {
        // Messages for any area other than RowColumn are declined with false.
        if (message.Area != Execution.ActivationArea.RowColumn)
        {
            return false;
        }

        // Checks the auto-select box before moving focus to the row-column text box.
        checkBoxAutoSelect.IsChecked = true;
        textBoxRowColumns.Focus();
        // Focus sets logical focus and Keyboard.Focus sets keyboard focus; both are called on the
        // same text box.
        Keyboard.Focus(textBoxRowColumns);

        return true;
    }

    #endregion
}
