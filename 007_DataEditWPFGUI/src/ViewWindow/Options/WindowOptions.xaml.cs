using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

namespace DataEdit.WPFGUI.ViewWindow.Options
{
    /// <summary>Interaction logic for WindowOptions.xaml</summary>
    public partial class WindowOptions : ThemeWindow
    {
        #region Fields

        /// <summary>Storage area for the window editorCommandBindings</summary>
        private CommandBindingCollection _routedCommandBindings;

        #endregion

        #region Construction

        /// <summary>Creates an instance of this object</summary>
        public WindowOptions() {
            // Initialize the window
            InitializeComponent();

            // Register for events
            Loaded += Window_Loaded;
            // Closing asks the view model to confirm and may cancel, so this handler runs before
            // Closed stores the window position.
            Closing += Window_Closing;
            // Closed is the last point where the final size and location can be written to
            // settings; the handlers are detached there as well.
            Closed += Window_Closed;
            // The saved position is applied only when a view model arrives, because the settings
            // path comes from that view model.
            DataContextChanged += Window_DataContextChanged;

            // Add stored command bindings
            CommandBindings.AddRange(RoutedCommandBindings);
        }

        #endregion

        #region Public properties

        /// <inheritdoc />
        protected override void OnSourceInitialized(EventArgs e) {
            // Ensure the icon
            if (Owner != null) {
                // The dialog borrows the owner's icon, so it is set here, once the owner is known
                // and the window handle exists.
                Icon = Owner.Icon;
            }

            // Remove maximize / minimize if required
            WindowHelper.HideMinimizeAndMaximizeBoxes(this);

            // Continue
            base.OnSourceInitialized(e);
        }

        /// <summary>Indicates the current view model</summary>
        public WindowOptionsModel ViewModel {
            // This is null until a data context is assigned, and any non-WindowOptionsModel
            // context throws an invalid cast.
            get { return (WindowOptionsModel) DataContext; }
        }

        #endregion

        /// <summary>
        /// Built once and cached, so the constructor and any later caller share the same Close
        /// binding instance.
        /// </summary>
        public CommandBindingCollection RoutedCommandBindings {
            get {
                // Check for cache
                if (_routedCommandBindings == null) {
                    // Create the storage
                    _routedCommandBindings = new CommandBindingCollection
                                             {
                                                 new CommandBinding(ApplicationCommands.Close,
                                                                    ActionClose,
                                                                    CanClose
                                                 )
                                             };
                }

                // Return the cached result
                return _routedCommandBindings;
            }
        }

        /// <summary>
        /// A "Save" parameter saves first. DialogResult is then true only if at least one change
        /// was counted during the session, whether saved now or earlier.
        /// </summary>
        private void ActionClose(object sender, ExecutedRoutedEventArgs e) {
            // Complete the operation
            ViewModel.CompleteOperation(e.Parameter as string);

            // Close the window
            Close();
        }

        /// <summary>
        /// With no view model, CanExecute stays at its default of false, so Close is disabled until
        /// a data context is set.
        /// </summary>
        private void CanClose(object sender, CanExecuteRoutedEventArgs e) {
            // Check for no view model
            if (ViewModel == null) {
                return;
            }

            // Check for available
            e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
        }

        #region Event handlers

        /// <summary>Handles the Window is loaded event</summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">Event arguments for this event</param>
        private void Window_Loaded(object sender, RoutedEventArgs e) { }

        /// <summary>Handles the Window has closing event</summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">Event arguments for this event</param>
        private void Window_Closing(object sender, CancelEventArgs e) {
            // Check the view model for changed settings
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();

            // Check for changes made
            DialogResult = ( ViewModel?.Parameters?.TotalChangeCount > 0 );
        }

        /// <summary>Handles the Window is closed event</summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">Event arguments for this event</param>
        private void Window_Closed(object sender, EventArgs e) {
            // Store the position to settings, when a view model is set
            if (ViewModel != null) {
                WindowPosition window = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
                window.WindowToSettings(this);
            }

            // Unregister events
            Loaded -= Window_Loaded;
            // Unhooking the window's own events lets the closed window drop references held
            // through its handlers.
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;
        }

        /// <summary>Handles the data context has been changed event</summary>
        /// <param name="sender">The sender of this event</param>
        /// <param name="e">Event arguments for this event</param>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Store the position from settings
            WindowPosition window = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            // The numbers 900 and 700 are passed along with the window; this overload is used only
            // when the data context changes.
            window.SettingsToWindow(this, 900, 700);
        }

        #endregion
        /// <summary>
        /// Ctrl+Up and Ctrl+Down are marked handled here, so child controls never receive those key
        /// combinations.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
            // Check for control
            if (( Keyboard.Modifiers & ModifierKeys.Control ) == ModifierKeys.Control) {
                // Check for action
                switch (e.Key) {
                    // Ignore the keys
                    case Key.Up:
                        // Mark as handled
                        e.Handled = true;

                        // Finished
                        break;

                    // Ignore the keys
                    case Key.Down:
                        // Mark as handled
                        e.Handled = true;

                        // Finished
                        break;
                }
            }
        }
    }
}
