/*
 * Code-behind for the options window. It wires the Close routed command to WindowOptionsModel,
 * which saves when the command parameter is "Save" and decides whether the command is enabled.
 * Closing asks the model to confirm, and DialogResult reports whether any change happened. The
 * window's position is restored from the model's view settings when the DataContext is set and
 * written back when the window closes, after which the event handlers are unhooked.
 */
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;
using DataTools.WPFGUI.WindowView.Options.Params;
using DataTools.WPFGUI.WindowView.Options.Pages.Shared;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using System;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.Text.Extensions;

namespace DataTools.WPFGUI.WindowView.Options
{
    /// <summary>
    /// Interaction logic for WindowOptions.xaml
    /// </summary>
    public partial class WindowOptions : ThemeWindow
    {
        private CommandBindingCollection _routedCommandBindings;
        public WindowOptions()
        {
            this.InitializeComponent();
            this.Loaded += this.Window_Loaded;
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.DataContextChanged += Window_DataContextChanged;
            // The bindings are attached once, at construction, from the lazily built collection.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Copies the owner's icon before the native window appears and hides the minimise and
            // maximise boxes.
            if (this.Owner != null)
            {
                base.Icon = this.Owner.Icon;
            }
            WindowHelper.HideMinimizeAndMaximizeBoxes(this);
            base.OnSourceInitialized(e);
        }
        public WindowOptionsModel ViewModel
        {
            get
            {
                // Null before a DataContext is set; a DataContext of another type makes the cast
                // throw.
                return (WindowOptionsModel)this.DataContext;
            }
        }
        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings == null)
                {
                    // A collection expression that builds a CommandBindingCollection holding a
                    // single Close binding.
                    _routedCommandBindings = [
                        new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose)
                    ];
                }
                return _routedCommandBindings;
            }
        }


        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter such as "Save" is passed through; Close then raises Closing, which runs
            // ConfirmClose on the model.
            this.ViewModel.CompleteOperation(e.Parameter as string);
            this.Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute starts out false, so with no model the Close command stays disabled.
            if (this.ViewModel == null)
            {
                return;
            }
            e.CanExecute = this.ViewModel.CanCompleteOperation(e.Parameter as string);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled only when a model exists and ConfirmClose refuses.
            e.Cancel = this.ViewModel != null && !this.ViewModel.ConfirmClose();
            // A missing model or missing parameters make the comparison null > 0, which is false.
            this.DialogResult = this.ViewModel?.Parameters?.TotalChangeCount > 0;
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            if (this.ViewModel != null)
            {
                // Writes the position back under the "Position" path of the model's view settings,
                // the same path read on DataContext change.
                WindowPosition objSettings = new(this.ViewModel.ViewSettings.AddPath("Position"));
                objSettings.WindowToSettings(this);
            }
            this.Loaded -= this.Window_Loaded;
            this.Closing -= Window_Closing;
            this.Closed -= Window_Closed;
            this.DataContextChanged -= Window_DataContextChanged;
        }
        /// <summary>
        /// Reads the model's ViewSettings without a null check, so the new DataContext must be a
        /// WindowOptionsModel. The window uses 900 by 700 when no position is stored.
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            WindowPosition objSettings = new WindowPosition(this.ViewModel.ViewSettings.AddPath("Position"));
            objSettings.SettingsToWindow(this, 900, 700);
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Up and Ctrl+Down are marked handled so they go no further; all other keys pass
            // through.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                switch (e.Key)
                {
                    case Key.Up:
                        e.Handled = true;
                        return;
                    case Key.Down:
                        e.Handled = true;
                        return;
                }
            }
        }
    }
}
