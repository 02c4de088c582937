/*
 * Runs a dialog window whose only command is Close, with the DataContext view model deciding both
 * whether Close may run and what DialogResult it sets. The command bindings are built lazily and
 * added in the constructor. Closing and Closed are hooked in the constructor and unhooked once the
 * window has closed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;

namespace DataEdit.WPFGUI.ViewWindow.ViewSetSelect
{
    public partial class WindowViewSetSelect
    {
        private CommandBindingCollection routedCommandBindings;

        public WindowViewSetSelect()
        {
            this.InitializeComponent();
            this.Closing += this.WindowView_Closing;
            this.Closed += this.WindowView_Closed;
            // Reading the property here creates the binding collection on first use, after the
            // markup has loaded.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Copies the owner's icon when there is an owner, and hides the minimize and maximize
            // boxes before the base handling runs.
            if (this.Owner != null)
            {
                this.Icon = this.Owner.Icon;
            }

            WindowHelper.HideMinimizeAndMaximizeBoxes(this);
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Casts the DataContext, so it is null until a DataContext is set.
        /// </summary>
        public WindowViewSetSelectModel ViewModel => (WindowViewSetSelectModel)this.DataContext;

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (this.routedCommandBindings is null)
                {
                    this.routedCommandBindings = new CommandBindingCollection
                    {
                        new CommandBinding(ApplicationCommands.Close, this.ActionClose, this.CanClose),
                    };
                }

                return this.routedCommandBindings;
            }
        }

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter picks the result. "Save" gives true and any other value, null
            // included, gives false.
            this.DialogResult = this.ViewModel.CompleteOperation(e.Parameter as string);
            this.Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // With no view model, CanExecute keeps its default of false, so Close stays disabled
            // and ActionClose is not reached.
            if (this.ViewModel is null)
            {
                return;
            }

            e.CanExecute = this.ViewModel.CanCompleteOperation(e.Parameter as string);
        }

        private void WindowView_Closing(object sender, CancelEventArgs e)
        {
        }

        private void WindowView_Closed(object sender, EventArgs e)
        {
            // Detaches both handlers so the window holds no subscriptions to itself after closing.
            this.Closing -= this.WindowView_Closing;
            this.Closed -= this.WindowView_Closed;
        }
    }
}
