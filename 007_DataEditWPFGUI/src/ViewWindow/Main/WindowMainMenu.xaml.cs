/*
 * Sets up the main ribbon window. The constructor loads gesture macros, builds the XAML content,
 * hooks lifecycle and mouse events, registers with the application mediator for command-refresh
 * and area-activation messages, adds command bindings and assigns placement callbacks to the
 * popups. The view model is read from the data context on demand.
 */
using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Messages;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Interaction logic for WindowMainMenu.xaml
    /// </summary>
    public partial class WindowMainMenu : Fluent.RibbonWindow, IBannerWindow
    {
        private CommandBindingCollection _commandBindings;
        private bool _draggingTab;

        public WindowMainMenu()
        {
            // Runs before InitializeComponent, so the gestures are loaded before any XAML-defined
            // element is created.
            GestureMacros.LoadGestures(ZoneApplication.Current.Services.Locate<IAppEnvironmentService>());

            InitializeComponent();

            Loaded += Window_Loaded;
            PreviewMouseDoubleClick += WindowMainMenu_PreviewMouseDoubleClick;
            Closing += Window_Closing;
            Closed += Window_Closed;
            DataContextChanged += Window_DataContextChanged;

            ((ZoneBase)ZoneApplication.Current).Mediator.Register<MsgRefreshCommands>(this, RefreshCommands_Handler);
            ((ZoneBase)ZoneApplication.Current).Mediator.Register<MsgActivateArea>(this, ActivateArea_Handler);

            // The view bindings are added first, then the binding that routes CoreCommands.Exit to
            // ActionExit.
            CommandBindings.AddRange(ViewCommandBindings);
            CommandBindings.Add(new CommandBinding(CoreCommands.Exit, ActionExit));

            // The find and command-execute popups share one placement callback, as do the two
            // range-summary popups below.
            popupDocumentFind.CustomPopupPlacementCallback = GetPopupPlacementCommand;
            popupCommandExecute.CustomPopupPlacementCallback = GetPopupPlacementCommand;

            popupMessageHistory.CustomPopupPlacementCallback = GetPopupPlacementMessageHistory;

            popupDocumentSummary.CustomPopupPlacementCallback = GetPopupPlacementDocumentSummary;

            popupRangeSummaryText.CustomPopupPlacementCallback = GetPopupPlacementRangeSummary;
            popupRangeSummaryNumbers.CustomPopupPlacementCallback = GetPopupPlacementRangeSummary;

        }

        /// <summary>
        /// Yields null while DataContext is unset or holds another type, because of the as cast.
        /// </summary>
        public WindowMainModel ViewModel => DataContext as WindowMainModel;
    }
}
