/*
 * Connects the main window to its WindowMainModel view model, which arrives as the DataContext.
 * Routed commands raised inside the window, such as New, Open, Save, Close and the job, cleaner
 * and licence commands, are caught here and forwarded to the matching ICommand on the view model.
 * The window also handles its own lifecycle: it restores its position from the view model's
 * settings under "Position" when the DataContext is set, asks the view model to confirm before it
 * closes, and saves the position back after closing. It also resizes itself on Ctrl+double-click
 * and moves focus to the page shown in the selected tab.
 */
using DataApp.Shared.WPFGUI.Commands;
using DataStream.WPFGUI.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DataApp.Shared.WPFGUI.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.WPFGUI.Extensions;

namespace DataStream.WPFGUI.WindowView.Main
{
    /// <summary>
    /// Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : IBannerWindow
    {
        /// <summary>
        /// Subscribes the lifecycle handlers and installs the command bindings after
        /// InitializeComponent. Window_Closed removes each of these subscriptions and bindings
        /// again.
        /// </summary>
        public WindowMain()
        {
            InitializeComponent();

            Loaded += Window_Loaded;
            Closing += Window_Closing;
            Closed += Window_Closed;
            PreviewMouseDoubleClick += WindowMain_PreviewMouseDoubleClick;
            DataContextChanged += Window_DataContextChanged;

            // Adding the bindings to the window's own collection means a routed command raised by
            // any element inside the window bubbles up to these handlers, unless an inner element
            // handles it first.
            CommandBindings.AddRange(RoutedCommandBindings);
        }

        #region Props

        /// <summary>
        /// Casts DataContext on every access. It is null while no DataContext is set, which most
        /// handlers check for. A DataContext of any other type throws InvalidCastException.
        /// </summary>
        public WindowMainModel ViewModel => (WindowMainModel)DataContext;

        #endregion Props

        #region Commands

        /// <summary>
        /// Lazily built cache for RoutedCommandBindings, so the binding collection is created only
        /// once per window.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;

        private CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings == null)
                {
                    // Each binding pairs a routed command with an execute handler and, for most
                    // commands, a can-execute handler. Options, About, CheckVersion, CheckNetwork,
                    // ManageLicenses and Exit have no can-execute handler, so WPF reports them as
                    // always executable whenever their binding is reached.
                    _routedCommandBindings = new CommandBindingCollection
                    {
                        new CommandBinding(NavigationExCommands.MessageBarClose, ActionMessageBarClose, CanMessageBarClose),

                        new CommandBinding(ApplicationCommands.New, ActionNew, CanNew),

                        new CommandBinding(ApplicationCommands.Open, ActionOpen, CanOpen),
                        new CommandBinding(JobCommands.JobOpen, ActionJobOpen, CanJobOpen),
                        new CommandBinding(JobCommands.JobFromFile, ActionJobFromFile, CanJobFromFile),
                        new CommandBinding(JobCommands.JobFromDirectory, ActionJobFromDirectory, CanJobFromDirectory),
                        new CommandBinding(JobCommands.JobBatchFile, ActionJobBatchFile, CanJobBatchFile),
                        new CommandBinding(JobCommands.JobQuick, ActionJobQuickOpen, CanJobQuickOpen),
                        new CommandBinding(CleanerCommands.CleanerNew, ActionCleanerNew, CanCleanerNew),
                        new CommandBinding(CleanerCommands.CleanerOpen, ActionCleanerOpen, CanCleanerOpen),
                        
                        new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose),

                        new CommandBinding(ApplicationCommands.Save, ActionSave, CanSave),
                        new CommandBinding(ApplicationCommands.SaveAs, ActionSaveAs, CanSaveAs),
                        new CommandBinding(ApplicationExCommands.SaveAll, ActionSaveAll, CanSaveAll),

                        new CommandBinding(ApplicationExCommands.ShowGuide, ActionShowGuide, CanShowGuide),
                        new CommandBinding(ApplicationExCommands.ShowPreview, ActionShowPreview, CanShowPreview),
                        new CommandBinding(ApplicationExCommands.ShowSidePanel, ActionShowSidePanel, CanShowSidePanel),
                        
                        new CommandBinding(ApplicationExCommands.ProcessJob, ActionProcessJob, CanProcessJob),

                        new CommandBinding(CoreCommands.Options, ActionOptions),
                        new CommandBinding(CoreCommands.About, ActionAbout),

                        new CommandBinding(CoreCommands.CheckLicense, ActionCheckLicense, CanCheckLicense),
                        new CommandBinding(CoreCommands.CheckVersion, ActionCheckVersion),
                        new CommandBinding(CoreCommands.CheckNetwork, ActionCheckNetwork),
                        new CommandBinding(CoreCommands.ManageLicenses, ActionManageLicenses),

                        new CommandBinding(CoreCommands.Exit, ActionExit),
                    };
                }
                return _routedCommandBindings;
            }
        }
        /// <summary>
        /// Each Action handler below passes the command parameter unchanged to the view model
        /// command's Execute.
        /// </summary>
        private void ActionMessageBarClose(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandMessageBarClose.Execute(e.Parameter);
        }
        /// <summary>
        /// Each Can handler copies the view model command's CanExecute into the event args. With no
        /// view model, the handler returns early and CanExecute keeps its default of false, so the
        /// command stays disabled until a DataContext is set.
        /// </summary>
        private void CanMessageBarClose(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandMessageBarClose.CanExecute(e.Parameter);
        }

        private void ActionNew(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            // The standard New command creates a job, because it is forwarded to CommandJobNew.
            ViewModel.CommandJobNew.Execute(e.Parameter);
        }
        private void CanNew(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandJobNew.CanExecute(e.Parameter);
        }
        /// <summary>
        /// ApplicationCommands.Open and JobCommands.JobOpen both forward to CommandJobOpen, so
        /// either one opens a job in the same way.
        /// </summary>
        private void ActionOpen(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandJobOpen.Execute(e.Parameter);
        }
        private void CanOpen(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandJobOpen.CanExecute(e.Parameter);
        }
        private void ActionJobOpen(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandJobOpen.Execute(e.Parameter);
        }
        private void CanJobOpen(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandJobOpen.CanExecute(e.Parameter);
        }
        private void ActionJobFromFile(object sender, ExecutedRoutedEventArgs e)
        {
            // The null-conditional call has the same effect as the early return used in the other
            // handlers: nothing runs when there is no view model.
            ViewModel?.CommandJobFromFile.Execute(e.Parameter);
        }
        private void CanJobFromFile(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandJobFromFile.CanExecute(e.Parameter);
        }
        private void ActionJobFromDirectory(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel?.CommandJobFromDirectory.Execute(e.Parameter);
        }
        private void CanJobFromDirectory(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandJobFromDirectory.CanExecute(e.Parameter);
        }
        private void ActionJobBatchFile(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel?.CommandJobBatchFile.Execute(e.Parameter);
        }
        private void CanJobBatchFile(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandJobBatchFile.CanExecute(e.Parameter);
        }
        private void ActionJobQuickOpen(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandJobQuickOpen.Execute(e.Parameter);
        }
        private void CanJobQuickOpen(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandJobQuickOpen.CanExecute(e.Parameter);
        }
        private void ActionCleanerNew(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandCleanerNew.Execute(e.Parameter);
        }
        private void CanCleanerNew(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandCleanerNew.CanExecute(e.Parameter);
        }
        private void ActionCleanerOpen(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandCleanerOpen.Execute(e.Parameter);
        }
        private void CanCleanerOpen(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandCleanerOpen.CanExecute(e.Parameter);
        }

        /// <summary>
        /// Closes a document through the view model, then re-queries command state.
        /// </summary>
        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandDocumentClose.Execute(e.Parameter);
            // Closing a document changes what Save, Close and similar commands can do. Forcing a
            // requery updates the ribbon straight away instead of waiting for WPF's next automatic
            // requery after user input.
            RefreshRibbon();
        }
        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandDocumentClose.CanExecute(e.Parameter);
        }

        private void ActionSave(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandDocumentSave.Execute(e.Parameter);
        }
        private void CanSave(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandDocumentSave.CanExecute(e.Parameter);
        }
        private void ActionSaveAs(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandDocumentSaveAs.Execute(e.Parameter);
        }
        private void CanSaveAs(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandDocumentSaveAs.CanExecute(e.Parameter);
        }
        private void ActionSaveAll(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandDocumentSaveAll.Execute(e.Parameter);
        }
        private void CanSaveAll(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandDocumentSaveAll.CanExecute(e.Parameter);
        }

        private void ActionShowGuide(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandShowGuide.Execute(e.Parameter);
        }
        private void CanShowGuide(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandShowGuide.CanExecute(e.Parameter);
        }
        private void ActionShowPreview(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandShowPreview.Execute(e.Parameter);
        }
        private void CanShowPreview(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandShowPreview.CanExecute(e.Parameter);
        }

        private void ActionShowSidePanel(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandShowSidePanel.Execute(e.Parameter);
        }
        private void CanShowSidePanel(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandShowSidePanel.CanExecute(e.Parameter);
        }

        private void ActionProcessJob(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandProcessJob.Execute(e.Parameter);
        }
        private void CanProcessJob(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandProcessJob.CanExecute(e.Parameter);
        }

        /// <summary>
        /// Options, About and ManageLicenses call the view model without first checking it for
        /// null.
        /// </summary>
        private void ActionOptions(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.CommandActionOptions.Execute(e.Parameter);
        }

        private void ActionAbout(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.CommandActionAbout.Execute(e.Parameter);
        }

        private void ActionCheckLicense(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandCheckLicense.Execute(e.Parameter);
        }
        private void CanCheckLicense(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            e.CanExecute = ViewModel.CommandCheckLicense.CanExecute(e.Parameter);
        }
        private void ActionCheckVersion(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandCheckVersion.Execute(e.Parameter);
        }
        private void ActionCheckNetwork(object sender, ExecutedRoutedEventArgs e)
        {
            if (ViewModel == null) return;
            ViewModel.CommandCheckNetwork.Execute(e.Parameter);
        }
        private void ActionManageLicenses(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.CommandActionManageLicenses.Execute(e.Parameter);
        }

        /// <summary>
        /// Exit goes through the normal Close path, so Window_Closing still runs and the view model
        /// can still cancel the exit.
        /// </summary>
        private void ActionExit(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        #endregion Commands

        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Cancels closing only when a view model exists and its ConfirmClose returns false.
        /// Without a view model, the window always closes.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //handle user cancelling
            e.Cancel = ViewModel != null && !ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            //save settings
            if (ViewModel != null)
            {
                // Writes the window's placement under the same "Position" settings path that
                // Window_DataContextChanged reads from, so the next window opened with these
                // settings comes back where this one was.
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);
            }

            //reclaim resources
            CommandBindings.Clear();

            // After the command bindings are cleared, every handler subscribed in the constructor
            // is detached, so the closed window keeps no links to these event handlers.
            Loaded -= Window_Loaded;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            PreviewMouseDoubleClick -= WindowMain_PreviewMouseDoubleClick;
            DataContextChanged -= Window_DataContextChanged;
        }

        /// <summary>
        /// Resets the window layout on a double-click made while Ctrl is held.
        /// </summary>
        private void WindowMain_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The bitwise test only needs Control to be among the held modifiers.
            // Ctrl+Shift+double-click therefore also triggers the reset.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Resizes the window to 1000 by 800, then asks the view model to reset its panel
                // widths. Because the event is a preview event and is not marked handled, the
                // double-click still reaches the element under the mouse.
                WindowHelper.SetToDemoSize(this, 1000, 800);
                ViewModel?.ResetPanelWidths();
            }
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Restores the saved placement each time the DataContext changes. The path is read
            // through ViewModel, so the new DataContext must be a WindowMainModel.
            new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this);
        }

        private void RecentFileButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the application menu drop-down once a recent-file button is clicked.
            applicationMenu.IsDropDownOpen = false;
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// When the newly selected tab item is an IStreamPage, focuses the UserControl that
        /// displays it.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is TabControl tabControl)
            {
                if (tabControl.SelectedItem is IStreamPage cleanerPage)
                {
                    // Searches the tab control's visual tree for UserControls and keeps the first
                    // one whose DataContext is that same page object. Because one side is object
                    // and the other an interface, the comparison is by reference.
                    var pageControl = tabControl.FindVisualChildren<UserControl>(child => (child as FrameworkElement)?.DataContext == cleanerPage)
                        .FirstOrDefault();
                    if (pageControl != null)
                    {
                        // The focus call is queued at Loaded priority instead of running now, so
                        // it happens after the dispatcher has done the pending layout work for the
                        // tab switch. If no matching control is found, nothing is queued.
                        Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new ThreadStart(() => pageControl.Focus()));
                    }
                }
            }
        }

        /// <summary>
        /// InvalidateRequerySuggested makes WPF raise CanExecute again for the bindings above, so
        /// command-bound controls enable or disable to match the view model's current state.
        /// </summary>
        private void RefreshRibbon()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion Methods

    }
}
