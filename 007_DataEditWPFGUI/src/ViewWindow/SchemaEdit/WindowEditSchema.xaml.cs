/*
 * Code-behind for a WPF dialog that edits a column schema, routing each command declared in
 * SchemaCommands to a command or method on its WindowEditSchemaModel data context. The constructor
 * wires the window's lifetime events, installs the command bindings and subscribes to MsgShowIndex
 * messages from the application mediator, which scroll the column list to a given index. Window
 * placement is read from the view model's settings when the data context changes and written back
 * after the window has closed. Closing is gated by the view model's confirmation, and selection
 * changes in the column list are pushed into its ColumnEditItemCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Commands;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Constant;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Model;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit
{
    /// <summary>
    /// Logic of the column schema edit window
    /// </summary>
    public partial class WindowEditSchema : ThemeWindow
    {
        /// <summary>
        /// Every handler attached here except the mediator registration is detached again in
        /// Window_Closed.
        /// </summary>
        public WindowEditSchema()
        {
            InitializeComponent();

            this.Loaded += Window_Loaded;
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.DataContextChanged += Window_DataContextChanged;

            // Reading RoutedCommandBindings builds the collection on first access, so this call
            // creates and caches it; without it the routed commands raised from the XAML would not
            // reach the view model.
            this.CommandBindings.AddRange(RoutedCommandBindings);
            // The mediator delivers MsgShowIndex messages to MsgShowIndex_Handler, keyed on this
            // window as the recipient.
            ApplicationInstance.Current.Mediator
                .Register<MsgShowIndex>(this, MsgShowIndex_Handler);
        }

        /// <summary>
        /// OnSourceInitialized runs once the window's native source exists, after the Owner set by
        /// the caller is available, so the owner's icon can be copied here.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            if (this.Owner != null)
            {
                this.Icon = this.Owner.Icon;
            }

            WindowHelper.HideMinimizeAndMaximizeBoxes(this);

            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// A direct cast: a null DataContext gives null, which the null checks below rely on, while
        /// a DataContext of another type throws InvalidCastException.
        /// </summary>
        public WindowEditSchemaModel ViewModel => (WindowEditSchemaModel)this.DataContext;

        /// <summary>
        /// Provide UI bindings for this user control.
        /// Central control for bindings locations.
        /// </summary>
        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                // Built once and cached, but each handler reads ViewModel at the moment it runs,
                // so a DataContext replaced later is picked up without rebuilding. The four move
                // commands share CommandMove and differ only in the direction string, and the
                // three duplicate commands share CommandCopy with a different ColumnFill value;
                // the two close commands go to ActionClose and CanClose in this class instead of a
                // view model command.
                if (_routedCommandBindings == null)
                    _routedCommandBindings = new CommandBindingCollection
                    {
                        new CommandBinding(SchemaCommands.AddColumn,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandAdd); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandAdd); }
                        ),
                        new CommandBinding(SchemaCommands.InsertColumn,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandInsert); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandInsert); }
                        ),
                        new CommandBinding(SchemaCommands.DeleteColumn,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandDelete); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandDelete); }
                        ),

                        new CommandBinding(SchemaCommands.MoveColumnTop,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "top"); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "top"); }
                        ),
                        new CommandBinding(SchemaCommands.MoveColumnUp,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "up"); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "up"); }
                        ),
                        new CommandBinding(SchemaCommands.MoveColumnDown,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "down"); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "down"); }
                        ),
                        new CommandBinding(SchemaCommands.MoveColumnBottom,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "bottom"); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "bottom"); }
                        ),

                        new CommandBinding(SchemaCommands.ColumnsDetectTypes,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandDetectTypes); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandDetectTypes); }
                        ),

                        new CommandBinding(SchemaCommands.DuplicateColumnEmpty,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandCopy, ColumnFill.Nothing); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy, ColumnFill.Nothing); }
                        ),
                        new CommandBinding(SchemaCommands.DuplicateColumnCopy,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandCopy, ColumnFill.Copy); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy, ColumnFill.Copy); }
                        ),
                        new CommandBinding(SchemaCommands.DuplicateColumnText,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandCopy, ColumnFill.Value); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy, ColumnFill.Value); }
                        ),

                        new CommandBinding(SchemaCommands.ResetColumns,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandReset); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandReset); }
                        ),

                        new CommandBinding(SchemaCommands.ShowGuide,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandShowOption); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandShowOption); }
                        ),

                        new CommandBinding(SchemaCommands.SaveColumns,
                            (sender, args) => { CommandMap.Exceute(sender, args, ViewModel?.CommandSave); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, ViewModel?.CommandSave); }
                        ),

                        new CommandBinding(SchemaCommands.SaveCloseColumns,
                            (sender, args) => { CommandMap.Exceute(sender, args, ActionClose, "save"); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, CanClose, "save"); }
                        ),
                        new CommandBinding(SchemaCommands.CloseColumns,
                            (sender, args) => { CommandMap.Exceute(sender, args, ActionClose); },
                            (sender, args) => { CommandMap.CanExceute(sender, args, CanClose); }
                        ),
                    };

                return _routedCommandBindings;
            }
        }
        private CommandBindingCollection _routedCommandBindings;

        /// <summary>
        /// A parameter on the command source takes precedence over paramsAlt, so SaveCloseColumns
        /// passes "save" only when it is invoked without its own CommandParameter; a non-string
        /// parameter becomes null through the as cast.
        /// </summary>
        private void ActionClose(object sender, ExecutedRoutedEventArgs e, object paramsAlt)
        {
            if (ViewModel == null) { return; }

            this.ViewModel.CompleteOperation((e.Parameter ?? paramsAlt) as string);

            // Close still raises Closing, where ConfirmClose can cancel the close even after
            // CompleteOperation has run.
            Close();
        }
        /// <summary>
        /// Resolves the operation string exactly as ActionClose does; returning false without a
        /// view model disables both close commands.
        /// </summary>
        private bool CanClose(object sender, CanExecuteRoutedEventArgs e, object paramsAlt)
        {
            if (ViewModel == null) { return false; }

            return this.ViewModel.CanCompleteOperation((e.Parameter ?? paramsAlt) as string);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancels only when a view model exists and its ConfirmClose returns false; with no
            // view model the window always closes.
            e.Cancel = this.ViewModel != null && ! this.ViewModel.ConfirmClose();
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // The position is written on Closed rather than Closing so that a cancelled close does
            // not store it; it is stored only when ViewModel is still set here.
            if (this.ViewModel != null)
            {
                // Writes to the same "Position" path that Window_DataContextChanged reads, so the
                // two paths must be kept identical.
                WindowPosition window = new WindowPosition(this.ViewModel.ViewSettings.AddPath("Position"));
                window.WindowToSettings(this);
            }

            // Detaching after the window has closed means a closed window receives no further
            // Loaded, Closing, Closed or DataContextChanged calls through these handlers.
            this.Loaded -= Window_Loaded;
            this.Closing -= Window_Closing;
            this.Closed -= Window_Closed;
            this.DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every DataContext change and restores the placement stored under the
            // Position path written in Window_Closed, passing 900 and 700 to SettingsToWindow.
            WindowPosition window = new WindowPosition(this.ViewModel.ViewSettings.AddPath("Position"));
            window.SettingsToWindow(this, 900, 700);
        }

        private void ListColumns_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a ListBox whose ItemsSource is a ColumnEditItemCollection is handled; any other
            // sender leaves the method without effect.
            ListBox box = sender as ListBox;

            if (box?.ItemsSource is ColumnEditItemCollection viewItems)
            {
                // OfType keeps only ItemSelect<ColumnEditItem> entries, so any other objects in
                // the added or removed lists are ignored.
                viewItems.UpdateVirtualisedViewItems(
                    e.AddedItems.OfType<ItemSelect<ColumnEditItem>>(),
                    e.RemovedItems.OfType<ItemSelect<ColumnEditItem>>());

                // A bulk deselection, for example 0 added and 3 removed when a multi-selection is
                // cleared, also passes the box's current SelectedItems and false to
                // UpdateViewItemsNotIn; a single deselection, 0 added and 1 removed, skips this
                // step.
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
                {
                    viewItems.UpdateViewItemsNotIn(box.SelectedItems.OfType<ItemSelect<ColumnEditItem>>(), false);
                }
            }
        }

        private bool MsgShowIndex_Handler(object sender, MsgShowIndex message)
        {
            // Bounds check against the list's current item count: with 10 items, index 9 scrolls
            // to the last item while -1 or 10 are ignored.
            if(message.Index >= 0 && message.Index < listColumns.Items.Count)
            {
                listColumns.ScrollIntoView(listColumns.Items[message.Index]);
            }

            // The handler returns true whether or not it scrolled.
            return true;
        }
    }
}
