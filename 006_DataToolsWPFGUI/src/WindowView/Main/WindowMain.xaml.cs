/*
 * Code-behind for the main window that connects it to a WindowMainModel held in DataContext.
 * Whenever the data context changes, the window restores its saved position and rebuilds its
 * command bindings so routed commands reach the new view model's commands. When it closes, it
 * writes the position back under the same "Position" settings path and detaches every handler it
 * attached. Closing asks the view model to confirm first, so the Exit command and any other close
 * request can be cancelled there. A custom placement callback positions the current-process popup
 * relative to its target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using DataTools.WPFGUI.Commands;

namespace DataTools.WPFGUI.WindowView.Main
{
    /// <summary> 
    /// Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : IViewModelContainer, IBannerWindow
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowMain"/> class.
        /// </summary>
        public WindowMain()
        {
            InitializeComponent();

            // Handlers attached here are removed again in Window_Closed, so any new subscription
            // belongs in both places.
            Loaded += Window_Loaded;
            PreviewMouseDoubleClick += WindowMainSingle_PreviewMouseDoubleClick;
            Closing += Window_Closing;
            Closed += Window_Closed;
            DataContextChanged += Window_DataContextChanged;

            // Assigned once here; the popup asks GetPopupPlacementProcess for candidate positions.
            popupCurrentProcess.CustomPopupPlacementCallback = GetPopupPlacementProcess;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Hard cast: DataContext must be null or a WindowMainModel, since any other object makes
        /// this getter throw an InvalidCastException; null yields null, which every caller here
        /// checks.
        /// </summary>
        public WindowMainModel ViewModel
        {
            get
            {
                return ((WindowMainModel)DataContext);
            }
        }

        /// <summary>
        /// Uses an "as" cast, so a DataContext of another type gives null here instead of an
        /// exception.
        /// </summary>
        public BaseViewModel LocalViewModel
        {
            get
            {
                return (DataContext as WindowMainModel);
            }
        }

        #endregion

        private void UpdateCommandBindings()
        {
            // Clearing first keeps repeated calls, one per DataContext change, from stacking
            // duplicate bindings; with no view model the window is left with no bindings at all.
            CommandBindings.Clear();
            if(ViewModel == null)
            {
                return;
            }

            // Each custom, navigation and application routed command is mapped to the matching
            // command object of the current view model; Exit alone is handled in this class.
            CommandBindings.AddRange(new []
            {
                #region Custom

                CommandMap.MapTo(DataToolsCommands.ShowGuide, ViewModel.CommandShowInstruction),
                CommandMap.MapTo(DataToolsCommands.OperationStart, ViewModel.CommandOperationStart),
                CommandMap.MapTo(DataToolsCommands.OperationStop, ViewModel.CommandOperationStop),

                #endregion
                #region Navigation

                CommandMap.MapTo(NavigationExCommands.DataProfilesEdit, ViewModel.CommandActionDataProfilesEdit),

                #endregion

                #region Application

                CommandMap.MapTo(CoreCommands.Options, ViewModel.CommandActionOptions),
                CommandMap.MapTo(CoreCommands.About, ViewModel.CommandActionAbout),

                CommandMap.MapTo(CoreCommands.CheckNetwork, ViewModel.CommandCheckNetwork),
                CommandMap.MapTo(CoreCommands.CheckVersion, ViewModel.CommandCheckVersion),
                CommandMap.MapTo(CoreCommands.ManageLicenses, ViewModel.CommandActionManageLicenses),

                new CommandBinding(CoreCommands.Exit, ActionExit),

                #endregion
            });

        }

        #region Private Event Handler  / Events

        private void ActionExit(Object sender, ExecutedRoutedEventArgs e)
        {
            // Goes through Window_Closing, so the view model can still veto an exit requested by
            // command.
            Close();
        }

        private void Window_Loaded(Object sender,
                                   RoutedEventArgs e)
        {
        }

        private void WindowMainSingle_PreviewMouseDoubleClick(Object sender,
                                                              MouseButtonEventArgs e)
        {
            // Only a double-click with Ctrl held resizes the window; the event is not marked
            // handled, so the double-click still reaches its target.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                WindowHelper.SetToDemoSize(this, 1000, 800);
            }
        }

        private void Window_Closing(Object sender,
                                    CancelEventArgs e)
        {
            // Closing is cancelled only when a view model exists and ConfirmClose returns false;
            // without a view model the window always closes.
            e.Cancel = ViewModel != null && (ViewModel.ConfirmClose() == false);
        }

        private void Window_Closed(Object sender,
                                   EventArgs e)
        {
            // Position is saved before the handlers are detached, while the view model and its
            // ViewSettings are still reachable.
            if (ViewModel != null)
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);

            CommandBindings.Clear();
            Loaded -= Window_Loaded;
            PreviewMouseDoubleClick -= WindowMainSingle_PreviewMouseDoubleClick;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Restores the position stored under the "Position" path of the new view model's
            // settings, passing 1600 and 1000 to SettingsToWindow, then rebinds commands to that
            // view model.
            if (ViewModel != null)
                new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 1600, 1000);
            UpdateCommandBindings();
        }
        private void buttomMessageHistory_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when there is no view model.
            ViewModel?.ShowMessageHistoryPopup(true);
        }
        #endregion

        /// <summary>
        /// Builds four candidate placements, each 10 pixels in from a side edge of the target and
        /// 10 pixels clear of it vertically. Example: a 200 by 30 target and a 300 by 100 popup
        /// give place1 at (-110, 40), below the target with its right edge 10 pixels inside the
        /// target's, and place4 at (10, -110), above the target from the left.
        /// </summary>
        private CustomPopupPlacement[] GetPopupPlacementProcess(Size popupSize, Size targetSize, Point offset)
        {
            var place1 = new CustomPopupPlacement(new Point((targetSize.Width - popupSize.Width) - 10, targetSize.Height + 10), PopupPrimaryAxis.Vertical);
            var place2 = new CustomPopupPlacement(new Point((targetSize.Width - popupSize.Width) - 10, -popupSize.Height - 10), PopupPrimaryAxis.Horizontal);

            var place3 = new CustomPopupPlacement(new Point(10, targetSize.Height + 10), PopupPrimaryAxis.Vertical);
            var place4 = new CustomPopupPlacement(new Point(10, -popupSize.Height - 10), PopupPrimaryAxis.Horizontal);

            // WPF prefers earlier entries, so above-left comes first, then below-left, above-right
            // and below-right.
            return new[] { place4, place3, place2, place1};
        }
    }
}
