/*
 * Hosts the options dialog: it copies its owner's icon, hides the minimize and maximize boxes, and
 * routes the Close command through the view model, which can save, confirm or veto closing. Window
 * position is restored from the view model's view settings when the data context is set. It is
 * written back under the same Position path when the window closes. On closing, the dialog result
 * becomes true when any change was saved or is still pending. The Closed handler detaches the four
 * event subscriptions made in the constructor.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using IconHelper = WelmeLio.ApplicationCore.WPF.SettingsSpecialised.WindowHelper;

namespace DataStream.WPFGUI.WindowView.Options
{
    /// <summary>
    /// Options configuration dialog box
    /// </summary>
    public partial class WindowOptions : ThemeWindow
    {
        private CommandBindingCollection _routedCommandBindings;

        public WindowOptions()
        {
            InitializeComponent();

            Loaded += Window_Loaded;
            Closing += Window_Closing;
            Closed += Window_Closed;
            DataContextChanged += Window_DataContextChanged;

            // Registers the lazily built bindings so ApplicationCommands.Close raised within this
            // window reaches ActionClose and CanClose.
            CommandBindings.AddRange(RoutedCommandBindings);
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            //http://stackoverflow.com/questions/1325437/wpf-is-it-possible-to-set-child-windows-icon-to-the-owners-icon  without acquiring the parent window icon
            if (Owner != null) { this.Icon = Owner.Icon; }

            //call the icon helper to hide both maximize & minimize buttons
            IconHelper.HideMinimizeAndMaximizeBoxes(this);

            base.OnSourceInitialized(e);
        }

        public WindowOptionsModel ViewModel => (WindowOptionsModel)DataContext;

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings == null)
                {
                    _routedCommandBindings = new CommandBindingCollection
                    {
                        new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose)
                    };
                }
                return _routedCommandBindings;
            }
        }

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter of "Save" saves pending changes before closing; the Closing handler
            // still runs afterwards and may ask for confirmation.
            ViewModel.CompleteOperation(e.Parameter as string);
            Close();
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // Returning without setting CanExecute leaves it at its default of false, so Close
            // stays disabled until a view model is attached.
            if (ViewModel == null)
            {
                return;
            }
            e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // ConfirmClose returns false when the user cancels the save prompt, which keeps the
            // window open.
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();
            // A null view model or parameter set makes the lifted comparison false, so the result
            // is false rather than null.
            DialogResult = ViewModel?.Parameters?.TotalChangeCount > 0;
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            //save window positioning
            if (ViewModel != null)
            {
                var winPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
                winPosition.WindowToSettings(this);
            }

            Loaded -= Window_Loaded;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //restore window positioning
            var winPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            winPosition.SettingsToWindow(this);
        }


        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Swallows Ctrl+Up and Ctrl+Down in the preview pass so those key combinations do not
            // reach controls inside the dialog.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                switch (e.Key)
                {
                    case Key.Up:
                    case Key.Down:
                        e.Handled = true;
                        return;
                }
            }
        }
    }
}
