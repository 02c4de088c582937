/*
 * Builds the main ribbon window: after the XAML is loaded, the constructor hooks the window's
 * lifecycle, mouse and data-context events, subscribes to area-activation messages through the
 * application mediator, and registers command bindings. It then gives each summary, find and
 * command popup a custom placement callback and fills the quick access toolbar.
 */
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Dialogs;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewCells;
using DataEdit.WPFGUI.ViewChart;
using DataEdit.WPFGUI.ViewCommand;
using DataEdit.WPFGUI.ViewDocument;
using DataEdit.WPFGUI.ViewModelMain;
using DataEdit.WPFGUI.ViewPages;
using DataEdit.WPFGUI.ViewTable;
using DataEdit.WPFGUI.ViewTools;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using DataEdit.WPFGUI.ViewWindow.Main.Popup;
using Fluent;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.Controls;
using WelmeLio.Core.WPFGUI.Theme;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WinMenuItem = System.Windows.Controls.MenuItem;
using WinSeparator = System.Windows.Controls.Separator;
using WpfCommands = System.Windows.Input.ApplicationCommands;


namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : RibbonWindow, IBannerWindow
    {
        /// <summary>
        /// Yields null whenever DataContext is not a WindowMainModel, so callers must check it.
        /// </summary>
        public WindowMainModel ViewModel => DataContext as WindowMainModel;

        public WindowMain()
        {
            // Must run first, because the popup fields configured below are created by the XAML
            // load.
            InitializeComponent();

            Loaded += Window_Loaded;
            Closing += Window_Closing;
            Closed += Window_Closed;
            PreviewMouseDoubleClick += WindowMain_PreviewMouseDoubleClick;
            DataContextChanged += Window_DataContextChanged;

            // Routes every MsgActivateArea sent through the mediator to ActivateGrid_Handler for
            // this window.
            ZoneApplication.Current.Mediator.Register<MsgActivateArea>(this, ActivateGrid_Handler);

            CommandBindings.AddRange(ViewCommandBindings);
            CommandBindings.Add(new CommandBinding(CoreCommands.Exit, ActionExit));

            // Find and command-execute popups share one placement callback, so both are positioned
            // alike.
            popupDocumentFind.CustomPopupPlacementCallback = GetPopupPlacementCommand;
            popupCommandExecute.CustomPopupPlacementCallback = GetPopupPlacementCommand;
            popupMessageHistory.CustomPopupPlacementCallback = GetPopupPlacementMessageHistory;
            popupDocumentSummary.CustomPopupPlacementCallback = GetPopupPlacementDocumentSummary;
            // Both range summary popups, text and numbers, use the same placement.
            popupRangeSummaryText.CustomPopupPlacementCallback = GetPopupPlacementRangeSummary;
            popupRangeSummaryNumbers.CustomPopupPlacementCallback = GetPopupPlacementRangeSummary;

            // Quick access buttons appear in call order: Save, Undo, Redo.
            QuickAccess_ButtonAdd(DocumentCommands.DocumentSave);
            QuickAccess_ButtonAdd(WpfCommands.Undo);
            QuickAccess_ButtonAdd(WpfCommands.Redo);
        }
    }
}
