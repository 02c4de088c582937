using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.WPFGUI.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.ApplicationCore.Boot.Messages;
using WelmeLio.Core.MVVM.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Interaction logic for WindowMainMulti.xaml
    /// </summary>
    public partial class WindowMainMulti
    {
        #region Class: Constructor

        public WindowMainMulti()
        {
            this.InitializeComponent();
            Loaded += Window_Loaded;
            PreviewKeyDown += WindowMainMulti_OnPreviewKeyDown;
            PreviewMouseDoubleClick += WindowMainMulti_PreviewMouseDoubleClick;
            Closing += Window_Closing;
            Closed += Window_Closed;
            DataContextChanged += Window_DataContextChanged;

            // Registered on the application-wide mediator, so the menu refreshes on any
            // MsgRefreshCommands in the application, not only those from this window's scope.
            ApplicationInstance.Current.Mediator.Register<MsgRefreshCommands>(this, (sender, message) => mainMenu.RefreshCommands_Handler(this, message));

            // Both popups use Placement="Custom" in the XAML, so WPF calls these delegates for
            // their candidate positions whenever they open.
            popupDocumentFind.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => GetPopupPlacementCommand(popupCommandExecute, popupSize, targetSize, offset);
            popupCommandExecute.CustomPopupPlacementCallback = (popupSize, targetSize, offset) => GetPopupPlacementCommand(popupCommandExecute, popupSize, targetSize, offset);
        }

        /// <summary>
        /// Null while DataContext is unset or is not a WindowMainMultiModel; the closing, closed
        /// and drop handlers use it without a null check.
        /// </summary>
        public WindowMainMultiModel ViewModel => DataContext as WindowMainMultiModel;

        /// <summary>
        /// True while a tab item is being dragged.
        /// </summary>
        private bool _draggingTab;

        #endregion

        #region Events

        /// <summary>
        /// ActionExit: Shuts down the application.
        /// </summary>
        private void ActionExit(object sender, ExecutedRoutedEventArgs e)
        {
            // With a window manager service present, all windows close through it; without one,
            // only this window closes.
            IDataEditWindowManagerService windowManager = ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>();
            if (windowManager != null)
            {
                windowManager.CloseAllWindows();
            }
            else
            {
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Window: Preview Key Down
        /// </summary>
        private void WindowMainMulti_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape && e.SystemKey != Key.Escape)
            {
                return;
            }

            // Escape hands activation back to the main view area across every scope the view model
            // sends to.
            ViewModel?.SendMessageScopeAll(() => new MsgActivateArea(ActivationArea.Grid));
        }

        private void WindowMainMulti_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Preview event, so a Ctrl+double-click anywhere in the window resets it to 1000 x 800
            // and restores the panel widths before child controls see the click.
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
            // When ConfirmClose returns false the close is cancelled and Window_Closed does not
            // run, so the position is only saved on an accepted close.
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
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);
            }

            // Detaching the window's own handlers after the final close leaves no event links back
            // to this instance; removing Closed inside its own handler is allowed since that call
            // is already running.
            CommandBindings.Clear();
            Loaded -= Window_Loaded;
            PreviewKeyDown -= WindowMainMulti_OnPreviewKeyDown;
            PreviewMouseDoubleClick -= WindowMainMulti_PreviewMouseDoubleClick;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Activation messages are only handled when the base view model is set.
            if (ViewModelMain != null)
            {
                ViewModelMain.Mediator.Register<MsgActivateArea>(this, (sdr, message) => ActivateArea_Handler(sdr, superPanel, subPanel, message));
            }

            // Reads the same "Position" settings path that Window_Closed writes.
            if (ViewModel != null)
            {
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 1600, 1000);
            }

            // Runs after the new view model is in place, so the rebuilt bindings see it.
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
        /// Handles the Drop event of the tabcontrol control.
        /// The tabcontrol control.
        /// </summary>
        private void tabcontrol_Drop(object sender, DragEventArgs e)
        {
            // -1 means "not found" for both indices; a move happens only when both are
            // non-negative and differ.
            int selectedTabIndex = -1;
            int destTabIndex = -1;

            // See if the current selected tab was dragged:
            TabItem selectedTab = (TabItem)e.Data.GetData(typeof(TabItem));
            if (selectedTab != null)
            {
#pragma warning disable CC0031 // Check for null before calling a delegate
                // tabMain's ItemsSource is Pages, so a TabItem's DataContext is its page; a tab
                // from another source gives -1 and no move.
                IPage page = selectedTab?.DataContext as IPage;
#pragma warning restore CC0031 // Check for null before calling a delegate
                if (page != null)
                {
                    selectedTabIndex = ViewModel.Pages.IndexOf(page);
                }
            }

            // See if drop was over a different tab
            if (selectedTabIndex > -1 && destTabIndex == -1)
            {
                // OriginalSource is usually an element inside the tab header, so walk up to the
                // TabItem that holds it.
                TabItem destTab = (e.OriginalSource as DependencyObject).FindVisualParent<TabItem>();
                if (destTab != null)
                {
#pragma warning disable CC0031 // Check for null before calling a delegate
                    IPage page = destTab?.DataContext as IPage;
#pragma warning restore CC0031 // Check for null before calling a delegate
                    if (page != null)
                    {
                        destTabIndex = ViewModel.Pages.IndexOf(page);
                    }
                }
            }

            // See if drop was over the blank portion of the tab list; If so then
            // move selected tab to end of the list:
            if (selectedTabIndex > -1 && destTabIndex == -1)
            {
                // A drop on the empty part of the tab strip finds no TabItem but does find the
                // TabControl; the tab then goes last, e.g. with 5 pages, dragging page 1 there
                // moves it to index 4.
                TabControl destTabControl = (e.OriginalSource as DependencyObject).FindVisualParent<TabControl>();
                if (destTabControl != null)
                {
                    destTabIndex = ViewModel.Pages.Count - 1;
                }
            }

            //... Move if if drop was successful.
            if (selectedTabIndex > -1 && destTabIndex > -1 && selectedTabIndex != destTabIndex)
            {
                // MovePage returns the index actually used, and PageIndex follows it so the moved
                // tab stays selected.
                destTabIndex = ViewModel.Pages.MovePage(selectedTabIndex, destTabIndex);
                ViewModel.PageIndex = destTabIndex;
            }

            // Cleared on every drop, even when nothing moved, so the next MouseMove can start a
            // new drag.
            _draggingTab = false;
        }

        /// <summary>
        /// Handles the DragEnter event of the tabcontrol control.
        /// The tabcontrol control.
        /// The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.
        /// </summary>
        private void tabcontrol_DragEnter(object sender, DragEventArgs e)
        {
            // Can move only if tab item in data:
            if (e.Data.GetDataPresent(typeof(TabItem)))
                e.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Tab item: dragging
        /// </summary>
        private void tabitem_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Once the left button is up the drag is dropped and the flag and mouse capture
            // reset, so a drag never outlives the button press.
            if (Mouse.LeftButton == MouseButtonState.Released)
            {
                e.Action = DragAction.Drop;
                _draggingTab = false;
                tabMain.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Tab item: move mouse
        /// </summary>
        private void tabitem_MouseMove(object sender, MouseEventArgs e)
        {
            // DoDragDrop runs its own message loop, so MouseMove can fire again mid-drag; the flag
            // stops a second drag from starting.
            if (_draggingTab)
                return;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Get control that is starting drag
                TabItem selectedTab = sender as TabItem;

                try
                {
                    _draggingTab = true;
                    tabMain.CaptureMouse();
                    // The TabItem itself is the drag data, which DragEnter and Drop look up by
                    // typeof(TabItem).
                    DragDrop.DoDragDrop(selectedTab, selectedTab, DragDropEffects.Move);
                }
                catch (Exception)
                {
                    // A failed start must not leave the flag set, or no later drag could begin; on
                    // a normal return Drop or QueryContinueDrag reset it instead.
                    _draggingTab = false;
                    tabMain.ReleaseMouseCapture();
                }
            }
        }

        /// <summary>
        /// On Main grid resized
        /// </summary>
        private void gridMain_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // SizeChanged can fire before any DataContext is set.
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.GridWidth = gridMain.ActualWidth;
            ViewModel.GridHeight = gridMain.ActualHeight;
        }

        #endregion
    }
}
