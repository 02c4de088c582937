/*
 * Code-behind for the single-document main window. The constructor hooks the window's events and
 * Window_Closed unhooks them again. Window_DataContextChanged restores the window position from
 * the view model's settings, and Window_Closed writes it back. The remaining handlers forward
 * input and size changes to the WindowMainSingleModel, or do nothing when the DataContext is not
 * one.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Interaction logic for WindowMainSingle.xaml
    /// </summary>
    public partial class WindowMainSingle
    {
        #region Class: Constructor

        public WindowMainSingle()
        {
            // InitializeComponent has to run first, because the lines below use mainMenu,
            // popupDocumentFind and popupCommandExecute, which exist only after the XAML is
            // loaded.
            this.InitializeComponent();
            Loaded += Window_Loaded;
            PreviewKeyDown += WindowMainSingle_OnPreviewKeyDown;
            PreviewMouseDoubleClick += WindowMainSingle_PreviewMouseDoubleClick;
            Closing += Window_Closing;
            Closed += Window_Closed;
            DataContextChanged += Window_DataContextChanged;

            // The subscription goes on the application-wide mediator, with this window as the
            // registered owner, so any MsgRefreshCommands is handed on to the window's main menu.
            ApplicationInstance.Current.Mediator.Register<MsgRefreshCommands>(this, (sender, message) => mainMenu.RefreshCommands_Handler(this, message));

            popupDocumentFind.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => GetPopupPlacementCommand(popupCommandExecute, popupSize, targetSize, offset);
            popupCommandExecute.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => GetPopupPlacementCommand(popupCommandExecute, popupSize, targetSize, offset);
        }

        /// <summary>
        /// This is null whenever DataContext is unset or is another type, which is why every
        /// handler checks it before use.
        /// </summary>
        public WindowMainSingleModel ViewModel => DataContext as WindowMainSingleModel;

        #endregion

        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Window: Preview Key Down
        /// </summary>
        private void WindowMainSingle_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // both are checked and Alt+Escape is handled like Escape.
            if (e.Key != Key.Escape && e.SystemKey != Key.Escape)
            {
                return;
            }

            // Escape sends a scoped MsgActivateArea that moves activation back to the grid area.
            ViewModel?.SendMessageScopeAll(() => new MsgActivateArea(ActivationArea.Grid));
        }

        private void WindowMainSingle_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Masking the modifiers means Ctrl+Shift or Ctrl+Alt double-clicks also pass, because
            // only the Control bit is tested.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                WindowHelper.SetToDemoSize(this, 1000, 800);
                ViewModel?.ResetPanelWidths();
            }
        }

        /// <summary>
        /// Window: Closing
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled only when a view model exists and ConfirmClose returns false.
            // With no view model the window always closes.
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();
        }

        /// <summary>
        /// Window: Closed
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Save current settings, when a view model is set:
            if (ViewModel != null)
            {
                // The position is written under the same "Position" settings path that
                // Window_DataContextChanged reads from.
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);
            }

            // Clearing the bindings and removing every handler added in the constructor stops the
            // closed window from reacting to further commands or events.
            CommandBindings.Clear();
            Loaded -= Window_Loaded;
            PreviewKeyDown -= WindowMainSingle_OnPreviewKeyDown;
            PreviewMouseDoubleClick -= WindowMainSingle_PreviewMouseDoubleClick;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModelMain != null)
            {
                ViewModelMain.Mediator.Register<MsgActivateArea>(this, (sdr, message) => ActivateArea_Handler(sdr, superPanel, subPanel, message));
            }

            if (ViewModel != null)
            {
                // The position is read back from the "Position" path, with 1600 and 1000 passed as
                // the size arguments.
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 1600, 1000);
            }

            // This runs on every DataContext change, including when the new context is not a
            // WindowMainSingleModel.
            UpdateCommandBindings();
        }

        //--------------------------------------------------------------------------//

        /// <summary>
        /// TabControl: Selection Changed Event
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControlFocus(sender as TabControl);
        }

        /// <summary>
        /// TabControl: Got Focus Event
        /// </summary>
        private void TabControl_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// On Main grid resized
        /// </summary>
        private void gridMain_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            // ActualWidth and ActualHeight give the rendered size, which still holds a number when
            // Width and Height are left to auto-size.
            ViewModel.GridWidth = gridMain.ActualWidth;
            ViewModel.GridHeight = gridMain.ActualHeight;
        }

        #endregion
    }
}
