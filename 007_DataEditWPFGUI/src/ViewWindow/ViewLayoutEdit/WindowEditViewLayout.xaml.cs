/*
 * Code-behind for a dialog that edits a view's column layout; it holds no layout state of its own
 * and forwards work to the WindowEditViewLayoutModel held in DataContext. Routed commands from the
 * UI reach view model commands through a cached set of CommandBindings, and some of them add a
 * fixed argument. The two close commands run CompleteOperation and then Close, which raises
 * Closing, where ConfirmClose can still cancel. Window position is restored from view settings
 * whenever the DataContext changes and is saved when the window closes. List selection changes and
 * MsgShowIndex messages from the application mediator both act on the listColumns list.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Commands;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Model;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit
{
    /// <summary>
    /// Interaction logic for WindowEditViewLayout.xaml
    /// </summary>
    public partial class WindowEditViewLayout : ThemeWindow
    {
        /// <summary>
        /// Filled on first read of RoutedCommandBindings and then reused, so every read returns the
        /// same collection.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;
        public WindowEditViewLayout()
        {
            InitializeComponent();
            Loaded += Window_Loaded;
            Closing += Window_Closing;
            Closed += Window_Closed;
            DataContextChanged += Window_DataContextChanged;
            // The bindings can be built before any DataContext exists because each handler reads
            // ViewModel only when it runs; until then it passes a null command to CommandMap.
            CommandBindings.AddRange(RoutedCommandBindings);
            // Subscribes to MsgShowIndex through the application mediator; MsgShowIndex_Handler
            // scrolls the column list to the requested index.
            ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // A window opened without an owner keeps its own icon.
            if (Owner != null)
            {
                Icon = Owner.Icon;
            }

            WindowHelper.HideMinimizeAndMaximizeBoxes(this);
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// The cast returns null while DataContext is null and throws if DataContext holds any
        /// other type.
        /// </summary>
        public WindowEditViewLayoutModel ViewModel => (WindowEditViewLayoutModel)DataContext;

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                // The ?? assignment builds the collection once. The four move bindings share
                // CommandMove and differ only by the string "top", "up", "down" or "bottom". The
                // three apply bindings share CommandApply with scopes View, Document and
                // AllDocuments. The last two bindings call this window's ActionClose and CanClose,
                // and SaveCloseLayout supplies "save".
                return _routedCommandBindings ?? (_routedCommandBindings = new CommandBindingCollection
                {
                    new CommandBinding(ViewLayoutCommands.AddColumn, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandAdd),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandAdd)),

                    new CommandBinding(ViewLayoutCommands.InsertColumn, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandInsert),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandInsert)),

                    new CommandBinding(ViewLayoutCommands.DeleteColumn, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandDelete),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandDelete)),

                    new CommandBinding(ViewLayoutCommands.MoveColumnTop, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "top"),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "top")),

                    new CommandBinding(ViewLayoutCommands.MoveColumnUp, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "up"),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "up")),

                    new CommandBinding(ViewLayoutCommands.MoveColumnDown, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "down"),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "down")),

                    new CommandBinding(ViewLayoutCommands.MoveColumnBottom, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "bottom"),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "bottom")),

                    new CommandBinding(ViewLayoutCommands.ColumnsDetectTypes, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandDetectTypes),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandDetectTypes)),

                    new CommandBinding(ViewLayoutCommands.DuplicateColumn, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandCopy),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy)),

                    new CommandBinding(ViewLayoutCommands.ResetColumns, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandReset),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandReset)),

                    new CommandBinding(ViewLayoutCommands.ShowGuide, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandShowOption),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandShowOption)),

                    new CommandBinding(ViewLayoutCommands.LayoutApply, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandApply, LayoutApplicationScope.View),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandApply, LayoutApplicationScope.View)),

                    new CommandBinding(ViewLayoutCommands.LayoutApplyViews,
                        (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandApply, LayoutApplicationScope.Document),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandApply, LayoutApplicationScope.Document)),

                    new CommandBinding(ViewLayoutCommands.LayoutApplyDocuments,
                        (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandApply, LayoutApplicationScope.AllDocuments),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandApply, LayoutApplicationScope.AllDocuments)),

                    new CommandBinding(ViewLayoutCommands.SaveLayout, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSave),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSave)),

                    new CommandBinding(ViewLayoutCommands.SaveLayoutAs, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSaveAs),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSaveAs)),

                    new CommandBinding(ViewLayoutCommands.SaveLayoutClipboard, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSaveClipboard),
                        (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSaveClipboard)),

                    new CommandBinding(ViewLayoutCommands.SaveCloseLayout, (sender, args) => CommandMap.Exceute(sender, args, ActionClose, "save"),
                        (sender, args) => CommandMap.CanExceute(sender, args, CanClose, "save")),

                    new CommandBinding(ViewLayoutCommands.CloseLayout, (sender, args) => CommandMap.Exceute(sender, args, ActionClose),
                        (sender, args) => CommandMap.CanExceute(sender, args, CanClose))
                });
            }
        }

        /// <summary>
        /// Returns without closing when there is no view model.
        /// </summary>
        private void ActionClose(object sender, ExecutedRoutedEventArgs e, object paramsAlt)
        {
            if (ViewModel == null)
            {
                return;
            }

            // A string command parameter takes precedence; a missing or non-string parameter falls
            // back to paramsAlt. For SaveCloseLayout with no parameter the string is "save".
            // CanClose combines the two differently: with a parameter of 5 and paramsAlt "save",
            // this line passes "save" but CanClose passes null.
            ViewModel.CompleteOperation(e.Parameter as string ?? paramsAlt as string);
            // Close raises Window_Closing, so ConfirmClose can still keep the window open after
            // the operation has completed.
            Close();
        }

        private bool CanClose(object sender, CanExecuteRoutedEventArgs e, object paramsAlt)
        {
            // With no view model both close commands are disabled.
            if (ViewModel == null) { return false; }
            return ViewModel.CanCompleteOperation((e.Parameter ?? paramsAlt) as string);
        }

        /// <summary>
        /// Has no body, but it is still attached in the constructor and detached in Window_Closed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Without a view model there is nothing to confirm, so the window closes.
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // This saves the position under the same "Position" settings path that
            // Window_DataContextChanged restores from, when a view model is set.
            if (ViewModel != null)
            {
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);
            }

            // Detaches the four window event handlers attached in the constructor, after the
            // position has been saved.
            Loaded -= Window_Loaded;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;
        }
        /// <summary>
        /// Runs on every DataContext change, including the first assignment after construction, and
        /// passes 900 and 700 to SettingsToWindow along with the settings path. ViewModel is read
        /// here without a null check.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 900, 700);
        }

        private void ListColumns_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler does nothing unless the sender is a ListBox whose ItemsSource is a
            // LayoutEditItemCollection.
            var listView = sender as ListBox;
            if (listView?.ItemsSource is LayoutEditItemCollection viewItems)
            {
                // Only items of type ItemSelect<LayoutEditItem> are passed on; other added or
                // removed items are filtered out.
                viewItems.UpdateVirtualisedViewItems(e.AddedItems.OfType<ItemSelect<LayoutEditItem>>(), e.RemovedItems.OfType<ItemSelect<LayoutEditItem>>());
                // This branch runs only when nothing was added and more than one item was removed.
                // For example, clearing a selection of three items gives 0 added and 3 removed.
                // The collection then also updates, with false, every item that is not in the
                // list's current SelectedItems.
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
                {
                    viewItems.UpdateViewItemsNotIn(listView.SelectedItems.OfType<ItemSelect<LayoutEditItem>>(), false);
                }
            }
        }
        private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
        {
            // Indexes below zero or at or past the item count are ignored; with 10 items, index 10
            // does not scroll.
            if (message.Index >= 0 && message.Index < listColumns.Items.Count)
            {
                listColumns.ScrollIntoView(listColumns.Items[message.Index]);
            }

            // Returns true whether or not the list scrolled.
            return true;
        }
    }
}
