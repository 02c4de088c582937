using System.Windows.Input;
using DataEdit.WPFGUI.ApplicationSettings;
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewForm;
using DataEdit.WPFGUI.ViewGrid;
using Fluent;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Markup.TypeExtensions;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Text;

namespace DataEdit.WPFGUI.ViewWindow.Main;

/// <summary>
/// Main WPF application window with application menu, ribbon, statusBar, and a tabbed content host.
/// </summary>
public partial class WindowMainRibbon : RibbonWindow, IBannerWindow
{

    #region Fields

    /// <summary>
    /// Not assigned in the constructor; the window's own CommandBindings collection receives the
    /// bindings.
    /// </summary>
    private CommandBindingCollection _commandBindings;
    private bool _draggingTab;

    #endregion
    #region Constructor
        
    /// <summary>
    /// Main ribbon-based WPF application window.
    /// </summary>
    public WindowMainRibbon()
    {
        // Ensure our working gesture library is configured.
        GestureMacros.LoadGestures(ZoneApplication.Current.Services.Locate<IAppEnvironmentService>());
        
        // Xaml based init
        InitializeComponent();

        // Operate this window.
        Loaded += Window_Loaded;
        PreviewMouseDoubleClick += WindowMain_PreviewMouseDoubleClick;
        Closing += Window_Closing;
        Closed += Window_Closed;
        DataContextChanged += Window_DataContextChanged;

        // Messages TO:
        ZoneApplication.Current.Mediator.Register<MsgRefreshCommands>(
            this,
            RefreshCommands_Handler);
        // Registered with this window as the recipient, so the handlers stay bound as long as the
        // window's registration stays with the mediator.
        ZoneApplication.Current.Mediator.Register<MsgActivateArea>(
            this,
            ActivateArea_Handler);
        
        // Add our commands to be reused.
        CommandBindings.AddRange(ViewCommandBindings);

        // Hook up some standard window items.
        CommandBindings.Add(
            new CommandBinding(
                WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.Exit,
                ActionExit));

        // Popup priority configuration.
        popupDocumentFind.CustomPopupPlacementCallback = GetPopupPlacementCommand;
        // Find and command-execute popups share one placement callback and so are positioned by
        // the same rule.
        popupCommandExecute.CustomPopupPlacementCallback = GetPopupPlacementCommand;
        popupMessageHistory.CustomPopupPlacementCallback = GetPopupPlacementMessageHistory;
        popupDocumentSummary.CustomPopupPlacementCallback = GetPopupPlacementDocumentSummary;
        popupRangeSummaryText.CustomPopupPlacementCallback = GetPopupPlacementRangeSummary;
        // Text and number range summaries share one placement, so both appear in the same spot.
        popupRangeSummaryNumbers.CustomPopupPlacementCallback = GetPopupPlacementRangeSummary;

        // Set default view of QAT items.
        QuickAccess_ButtonAdd(DocumentCommands.DocumentSave);
        // Undo and Redo are standard WPF commands, so they route to whichever focused element
        // handles them instead of to a binding made here.
        QuickAccess_ButtonAdd(ApplicationCommands.Undo);
        QuickAccess_ButtonAdd(ApplicationCommands.Redo);

    }
    #endregion
    #region Properties

    /// <summary>
    /// Null until a WindowMainModel is set as DataContext, and also null if the DataContext is of
    /// another type; callers must check before use.
    /// </summary>
    public WindowMainModel ViewModel => DataContext as WindowMainModel;

    #endregion
}
