/*
 * Hosts the command-editing dialog and routes its toolbar and menu commands to the view model. The
 * constructor subscribes four window events and appends RoutedCommandBindings. Those bindings
 * forward each CommandEditCommands command through CommandMap to a command on the view model, to
 * one on its PanelItem, or to this window's own close handlers. Window placement is read from the
 * view model's settings when the DataContext is set, and written back in Closed, which also
 * detaches the handlers. Key presses in a text box become a GestureItem that is pushed into the
 * view model's GestureDirect. Closing goes through CompleteOperation, and ConfirmClose can veto
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

using DataEdit.WPFGUI.ViewWindow.CommandEdit.Commands;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit
{
    /// <summary>
    /// Interaction logic for WindowEditCommands.xaml
    /// </summary>
    public partial class WindowEditCommands : ThemeWindow
    {
        /// <summary>
        /// Handlers subscribed here are removed again in Window_Closed, and the local bindings are
        /// appended to any bindings the window already has.
        /// </summary>
        public WindowEditCommands()
        {
            InitializeComponent();

            //Register all the events.
            Loaded += Window_Loaded;
            Closing += Window_Closing;
            Closed += Window_Closed;
            DataContextChanged += Window_DataContextChanged;

            //Register the local command bindins.
            CommandBindings.AddRange(RoutedCommandBindings);
        }

        /// <summary>
        /// Runs once the native window handle exists, after the constructor; the owner's icon is
        /// copied only when an owner was set before showing, otherwise the window keeps its own
        /// icon.
        /// </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            if (Owner != null) this.Icon = Owner.Icon;

            WindowHelper.HideMinimizeAndMaximizeBoxes(this);

            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Cast the content of DataContext into a View Model object.
        /// </summary>
        public WindowEditCommandsModel ViewModel => (WindowEditCommandsModel)DataContext;

        /// <summary>
        /// Built on first read and cached, so every read returns the same collection. The handlers
        /// look up ViewModel each time they run rather than capturing it, so they follow later
        /// DataContext changes. MoveUp and MoveDown share CommandMove and differ only in the extra
        /// "up" or "down" argument. SaveCloseCommands and CloseCommands both go to ActionClose and
        /// CanClose: the first passes "save" and the second passes no extra argument.
        /// </summary>
        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                // The constructor reads this property, so the collection is created while the
                // window is being constructed.
                if (_routedCommandBindings == null)
                    _routedCommandBindings = new CommandBindingCollection()
                    {
                        new CommandBinding(
                            CommandEditCommands.AddShortcut,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.PanelItem?.CommandAddShortcut),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.PanelItem?.CommandAddShortcut)),

                        new CommandBinding(
                            CommandEditCommands.DeleteShortcut,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.PanelItem?.CommandDeleteShortcut),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.PanelItem?.CommandDeleteShortcut)),


                        new CommandBinding(
                            CommandEditCommands.AddCleanerCommand,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandAddCleanerCommand),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandAddCleanerCommand)),

                        new CommandBinding(
                            CommandEditCommands.DeleteCleanerCommand,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandDeleteCleanerCommand),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandDeleteCleanerCommand)),


                        new CommandBinding(
                            CommandEditCommands.MoveUp,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "up"),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "up")),

                        new CommandBinding(
                            CommandEditCommands.MoveDown,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "down"),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "down")),

                        new CommandBinding(
                            CommandEditCommands.ClearFilter,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandClearFilter),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandClearFilter)),

                        new CommandBinding(
                            CommandEditCommands.ResetCommands,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandReset),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandReset)),

                        new CommandBinding(
                            CommandEditCommands.CopyHTML,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandCopyHTML),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandCopyHTML)),

                        new CommandBinding(
                            CommandEditCommands.ImportCommands,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandImportCommands),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandImportCommands)),

                        new CommandBinding(
                            CommandEditCommands.ExportCommands,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandExportCommands),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandExportCommands)),

                        new CommandBinding(
                            CommandEditCommands.ShowGuide,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandShowOption),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandShowOption)),

                        new CommandBinding(
                            CommandEditCommands.SaveCommands,
                            (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSave),
                            (sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSave)),

                        new CommandBinding(
                            CommandEditCommands.SaveCloseCommands,
                            (sender, args) => CommandMap.Exceute(sender, args, ActionClose, "save"),
                            (sender, args) => CommandMap.CanExceute(sender, args, CanClose, "save")),

                        new CommandBinding(
                            CommandEditCommands.CloseCommands,
                            (sender, args) => CommandMap.Exceute(sender, args, ActionClose),
                            (sender, args) => CommandMap.CanExceute(sender, args, CanClose)),
                    };

                return _routedCommandBindings;
            }
        }
        /// <summary>
        /// Backing field for RoutedCommandBindings, null until the first read.
        /// </summary>
        CommandBindingCollection _routedCommandBindings;

        /// <summary>
        /// A command parameter on the invoking source wins over paramsAlt, and a non-string
        /// parameter becomes null through the as cast. For example, SaveCloseCommands without a
        /// parameter passes "save" to CompleteOperation, while CloseCommands without one passes
        /// null. The string is not checked here; the view model decides what it means.
        /// </summary>
        private void ActionClose(object sender, ExecutedRoutedEventArgs e, object paramsAlt)
        {
            // Without a view model the command does nothing and the window stays open.
            if (ViewModel == null)
                return;

            // Setting DialogResult closes a modal window so ShowDialog callers get the view model's
            // outcome; a non-modal window is closed directly. Closing may still cancel the close
            // through ConfirmClose.
            var result = ViewModel.CompleteOperation((e.Parameter ?? paramsAlt) as string);
            try
            {
                DialogResult = result;
            }
            catch (System.InvalidOperationException)
            {
                Close();
            }
        }

        /// <summary>
        /// Resolves the parameter the same way as ActionClose, so the enabled state is asked for
        /// the same string that executing would pass; without a view model both close commands are
        /// disabled.
        /// </summary>
        private bool CanClose(object sender, CanExecuteRoutedEventArgs e, object paramsAlt)
        {
            if (ViewModel == null)
                return false;

            return ViewModel.CanCompleteOperation((e.Parameter ?? paramsAlt) as string);
        }

        #region Window Events

#pragma warning disable IDE0060 // Remove unused parameter

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Like the command handlers, this lets a window without a DataContext close.
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Stores the final window placement under the view model's "Position" settings path,
            // matching the path read in Window_DataContextChanged, when a view model is set.
            if (ViewModel != null)
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);

            // Detaches the four handlers registered in the constructor once the window has closed.
            Loaded -= Window_Loaded;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;
        }

        /// <summary>
        /// Runs on every DataContext change and applies the placement stored under the same
        /// "Position" path that Window_Closed writes, passing 900 and 700 as the size arguments.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 900, 700);
        }

        #endregion Window Events

        /// <summary>
        /// Records the pressed key combination as a gesture instead of letting the text box take it
        /// as text. When Alt is held, WPF reports the key as Key.System and puts the real key in
        /// SystemKey, so that value is read instead. For example, Alt+F arrives as Key.System with
        /// SystemKey F and yields Key F with ModifierAlt true.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is TextBox)
            {
                Key k = e.Key;

                if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
                {
                    k = e.SystemKey;
                }

                // Keys that GestureHelper rejects leave GestureDirect unchanged, but they are
                // still marked handled below.
                if (GestureHelper.IsUsable(k))
                {
                    GestureItem item = new()
                    {
                        Key = k,
                        ModifierShift = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift,
                        ModifierControl = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control,
                        ModifierAlt = (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt
                    };

                    ViewModel.GestureDirect = item;
                }
                // Marking every key handled, usable or not, stops it from reaching the text box's
                // own key handling.
                e.Handled = true;
            }
        }

#pragma warning restore IDE0060 // Remove unused parameter

    }
}
