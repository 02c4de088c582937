/*
 * Code-behind for the main window. It binds the Close command to closing the window, takes the
 * owner's icon when an owner is set, and hides the minimise and maximise boxes during source
 * initialisation.
 */
using System;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;

namespace DataEdit.Extensions.WPFGUI.ViewWindow.Main
{
    /// <summary>
    ///     Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : ThemeWindow
    {
        private CommandBindingCollection m_applicationCommandBindingCollection;

        public WindowMain()
        {
            this.InitializeComponent();
            // Bindings are added after InitializeComponent, from a collection built once on first
            // read.
            this.CommandBindings.AddRange(RoutedCommandBindings);
        }

        /// <summary>
        /// A DataContext of another type makes this cast throw; a null DataContext gives null.
        /// </summary>
        public WindowMainModel ViewModel => (WindowMainModel) DataContext;

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (m_applicationCommandBindingCollection == null)
                {
                    m_applicationCommandBindingCollection = new CommandBindingCollection
                    {
                        new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose)
                    };
                }
                return m_applicationCommandBindingCollection;
            }
        }

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null)
                return;

            this.Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // While no view model is set, CanExecute stays false, so Close is disabled.
            if (ViewModel == null)
                return;

            e.CanExecute = true;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            if (Owner != null)
            {
                Icon = Owner.Icon;
            }

            WindowHelper.HideMinimizeAndMaximizeBoxes(this);

            base.OnSourceInitialized(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Call base
            base.OnClosed(e);
        }
    }
}
