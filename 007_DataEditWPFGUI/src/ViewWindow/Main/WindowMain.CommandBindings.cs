using Fluent;

using ICSharpCode.AvalonEdit;

using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;
using WelmeLio.Core.IO;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text.Storage;
using WelmeLio.Core.TextTable.Storage;
using WelmeLio.Core.WEB.ActivityChecker;
using WelmeLio.Core.WEB.VersionChecker;
using WelmeLio.Core.WPFGUI.TextEditor;
using WelmeLio.Core.WPFGUI.TextEditor.SyntaxHighlight.Include;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DataApp.Shared.WPFGUI.Controls.Converters;

using Constants = DataEdit.Engine.Actions.Constant;
using PathPart = DataEdit.Engine.Document.Constant.PathPart;
using SortDirection = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection;
using LineSizeMode = WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.LineSizeMode;
using DataEdit.WPFGUI.Applications;
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Controls.Main.CustomControls;
using DataEdit.WPFGUI.Controls.Main.ViewWindow;
using DataEdit.WPFGUI.Models;
using DataEdit.WPFGUI.Models.Hotkeys;
using DataEdit.WPFGUI.Views.SubChildren;

namespace DataEdit.WPFGUI.ViewWindow.Main;

/// <summary>
/// Interaction logic for WindowMain.xaml
/// </summary>
public partial class WindowMain : RibbonWindow, IBannerWindow
{
    #region Fields

    #endregion

    #region Properties

    #region Commands

    /// <summary>
    /// Built on first read through ??= and stored in _commandBindings, so later reads return the
    /// same collection for as long as that field stays non-null. Because the lambdas capture the
    /// window rather than the view model, a view model assigned after this first read is still the
    /// one that receives the calls. The ?. chains yield null when any link is missing, such as no
    /// view model, no current document, no current view or no navigable panel, and that null is
    /// what gets handed to CommandMap. For DocumentCloseAllExclusive, ViewModel?.DocumentCurrent is
    /// read at the moment of each call and passed along as the extra argument.
    /// </summary>
    public CommandBindingCollection ViewCommandBindings =>
        _commandBindings ??= new CommandBindingCollection
        {
            // Main
            new(DataEdit.WPFGUI.Commands.ApplicationExCommands.LocationOpen,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args, 
                    ViewModel?.CommandLocationOpen),
            (sender, args) => 
                CommandMap.CanExceute(sender, 
                    args, 
                    ViewModel?.CommandLocationOpen)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.DocumentNew,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentNew),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentNew)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.DocumentOpen,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentOpen),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentOpen)),
            new(DataEdit.WPFGUI.Commands.DirectCommands
                .DocumentMoveTo,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentMoveTo),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentMoveTo)),
            new(DataEdit.WPFGUI.Commands.DirectCommands.
                    OpenRecentLocation,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentOpenRecentLocation),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.
                        CommandDocumentOpenRecentLocation)),
            new(DataEdit.WPFGUI.Commands.DirectCommands.
                    OpenRecentFile,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentOpenRecentFile),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.
                        CommandDocumentOpenRecentFile)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentNewClipboard,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentFromClipboard),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandDocumentFromClipboard)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentNewImport,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentFromImport),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentFromImport)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentNewView,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentFromView),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentFromView)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentImportAppend,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandDocumentImportAppend),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandDocumentImportAppend)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentImportJoin,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentImportJoin),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentImportJoin)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentImportClipboard,
                (sender, args) =>
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandDocumentImportClipboard),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandDocumentImportClipboard)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentReload,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentReload),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentReload)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentRefresh,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentRefresh),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentRefresh)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentLock,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentLock,
                    true),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandDocumentLock,
                    true)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentUnlock,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentLock,
                    false),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandDocumentLock,
                    false)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentCopyName,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentCopyPath,
                    PathPart.FileName),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandDocumentCopyPath,
                    PathPart.FileName)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentCopyPath,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentCopyPath,
                        PathPart.Directory),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentCopyPath,
                        PathPart.Directory)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentCopyFilePath,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentCopyPath,
                    PathPart.FilePath),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandDocumentCopyPath,
                    PathPart.FilePath)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentClose,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentClose),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentClose)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentCloseAll,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentCloseAll),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentCloseAll)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentCloseAllExclusive,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentCloseAll,
                        ViewModel?.DocumentCurrent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentCloseAll,
                        ViewModel?.DocumentCurrent)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentSave,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDocumentSave),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandDocumentSave)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentSaveAs,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentSaveAs),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentSaveAs)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentSaveViewAs,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandDocumentSaveViewAs),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandDocumentSaveViewAs)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentsSaveAll,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentSaveAll),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentSaveAll)),
            // Navigation
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    CommandDocumentFindShow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentFindShow),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentFindShow)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    CommandExecuteShow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandExecuteShow),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandExecuteShow)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivateAreaGrid,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea.Grid),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea.Grid)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivateAreaNavigationPanel,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea
                            .NavigationPanel),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea.
                            NavigationPanel)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivateAreaPropertiesPanel,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea.
                            PropertiesPanel),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea.
                            PropertiesPanel)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivateAreaActivityPanel,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea.ActivityPanel),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandActivateArea,
                        Constants.ActivationArea
                            .ActivityPanel)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateDocumentPrevious,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigateDocument,
                        -1),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigateDocument,
                        -1)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateDocumentNext,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigateDocument,
                        1),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigateDocument,
                        1)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateViewMain,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigateView,
                        0),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigateView,
                        0)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateViewPrevious,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigateView,
                        -1),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigateView,
                        -1)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateViewNext,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigateView,
                        1),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigateView,
                        1)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateGotoColumnWidth,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigateGotoColumnWidth),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigateGotoColumnWidth)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateGotoRow,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandNavigateGotoRow),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandNavigateGotoRow)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateGotoColumn,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandNavigateGotoColumn),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandNavigateGotoColumn)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowFilter,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewShowFilter),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewShowFilter)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowQuickFilter,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewShowQuickFilter),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewShowQuickFilter)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowFilter,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewShowFilter),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewShowFilter)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowDuplicateRows,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowDuplicateRows),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowDuplicateRows)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowConstruct,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewShowConstruct),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewShowConstruct)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewDuplicateCurrent,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandViewDuplicateCurrent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandViewDuplicateCurrent)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    MessageBarClose,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandMessageBarClose),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandMessageBarClose)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewCloseCurrent,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewCloseCurrent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewCloseCurrent)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowFilterAddInclusive,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowFilterAddInclusive),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowFilterAddInclusive)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowFilterAddExclusive,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowFilterAddExclusive),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowFilterAddExclusive)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ViewShowConstructFromSearch,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowConstructFromSearch),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandViewShowConstructFromSearch)),
            // Layouts
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewSetLoad,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewSetLoad),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewSetLoad)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewSetSave,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewSetSave),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewSetSave)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewLayoutCopy,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutCopy),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutCopy)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewLayoutPaste,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutPaste,
                        false),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutPaste,
                        false)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewLayoutPasteAll,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutPasteAll,
                        true),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutPasteAll,
                        true)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewLayoutNew,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewLayoutNew),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewLayoutNew)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewLayoutOpenCurrent,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutOpenCurrent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandViewLayoutOpenCurrent)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewLayoutOpenClipboard,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewLayoutOpenClipboard),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewLayoutOpenClipboard)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ViewLayoutOpenFile,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewLayoutOpenFile),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewLayoutOpenFile)),
            new(DataEdit.WPFGUI.Commands.DirectCommands.
                    ViewNavigateRow,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewNavigateRow),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewNavigateRow)),
            new(DataEdit.WPFGUI.Commands.DirectCommands.
                    ViewNavigateColumn,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewNavigateColumn),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewNavigateColumn)),
            new(DataEdit.WPFGUI.Commands.DirectCommands.
                    ViewNavigateCell,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandViewNavigateCell),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandViewNavigateCell)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateShowLocations,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            LocationsPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            LocationsPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    DetailShowDocumentProperties,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            PropertiesPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            PropertiesPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    DetailShowViewList,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ViewsPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ViewsPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    DetailShowViewLayout,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ViewLayoutPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ViewLayoutPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    DetailShowCellView,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.
                            NavigationPaths.
                            CellEditPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellEditPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    DetailShowCommandList,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CommandsPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CommandsPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowSearch,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            SearchPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            SearchPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowReplace,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ReplacePath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ReplacePath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowSort,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            SortPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            SortPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowColumnTools,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnToolsPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnToolsPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowRowTools,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowToolsPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowToolsPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowCellTools,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellToolsPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellToolsPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowToolbox,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBoxPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBoxPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowDataCleaner,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            DataCleanerPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            DataCleanerPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowSummary,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            SummaryPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            SummaryPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityShowGraph,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            GraphPath),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            GraphPath)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextAdd,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextAdd),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextAdd)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextExpression,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextExpression),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextExpression)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextRandom,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextRandom),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextRandom)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextPad,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextPad),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextPad)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextRemove,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextRemove),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextRemove)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextReplace,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextReplace),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextReplace)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextReplaceLookup,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextReplaceLookup),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextReplaceLookup)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextReverse,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextReverse),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextReverse)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxTextFormat,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextFormat),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_TextFormat)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxSpaceAdd,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_SpaceAdd),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_SpaceAdd)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxSpaceRemove,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_SpaceRemove),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_SpaceRemove)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxNumberAdd,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NumberAdd),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NumberAdd)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxNumberRemove,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NumberRemove),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NumberRemove)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxNumberReplace,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NumberReplace),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NumberReplace)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxDateTimeAdd,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_DateTimeAdd),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_DateTimeAdd)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxDateTimeReplace,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_DateTimeReplace),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_DateTimeReplace)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxChangeCase,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_ChangeCase),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_ChangeCase)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxNameSplit,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NameSplit),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_NameSplit)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxHTMLEncode,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_HTMLEncode),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_HTMLEncode)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ToolBoxHTMLExtract,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_HTMLExtract),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ToolBox_HTMLExtract)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ColumnToolsSplit,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnTools_Split),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnTools_Split)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ColumnToolsMerge,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnTools_Merge),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnTools_Merge)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ColumnToolsPivot,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnTools_Pivot),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            ColumnTools_Pivot)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    RowToolsSplit,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_Split),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_Split)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    RowToolsMerge,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_Merge),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_Merge)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    RowToolsDeleteDuplicate,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_DeleteDuplicate),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_DeleteDuplicate)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    RowToolsDeleteEmpty,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_DeleteEmpty),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            RowTools_DeleteEmpty)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    CellToolsFillStep,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillStep),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillStep)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    CellToolsFillCalculated,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillCalculated),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillCalculated)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    CellToolsFillExpression,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillExpression),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillExpression)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    CellToolsFillLookup,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillLookup),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandNavigatePath,
                        Navigator.Constant.NavigationPaths.
                            CellTools_FillLookup)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    NavigateCloseCurrent,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandNavigateCloseCurrent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandNavigateCloseCurrent)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    DetailCloseCurrent,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDetailCloseCurrent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDetailCloseCurrent)),
            new(DataEdit.WPFGUI.Commands.NavigationExCommands.
                    ActivityCloseCurrent,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandActivityCloseCurrent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandActivityCloseCurrent)),
            // Panel
            new(DataEdit.WPFGUI.Commands.PanelCommands.
                    PanelMoveFirst,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrentNavigable?.CommandMoveFirst),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?
                            .PanelCurrentNavigable?.
                            CommandMoveFirst)),
            new(DataEdit.WPFGUI.Commands.PanelCommands.
                    PanelMovePrevious,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrentNavigable?.CommandMovePrevious),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?
                            .PanelCurrentNavigable?.CommandMovePrevious)),
            new(DataEdit.WPFGUI.Commands.PanelCommands.
                    PanelMoveNext,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrentNavigable?.CommandMoveNext),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?
                            .PanelCurrentNavigable?.CommandMoveNext)),
            new(DataEdit.WPFGUI.Commands.PanelCommands.
                    PanelMoveLast,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrentNavigable?.CommandMoveLast),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?
                            .PanelCurrentNavigable?.CommandMoveLast)),
            new(DataEdit.WPFGUI.Commands.PanelCommands.
                    PanelUpdateAll,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrent?.CommandUpdateAll),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrent?.CommandUpdateAll)),
            new(DataEdit.WPFGUI.Commands.PanelCommands.
                    PanelRefresh,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrent?.CommandRefresh),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.DocumentCurrent?.ViewCurrent?.
                            PanelCurrent?.CommandRefresh)),
            // DataCleaner
            new(DataEdit.WPFGUI.Commands.ApplicationExCommands.
                    DataCleanerNew,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDataCleanerNew),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDataCleanerNew)),
            new(DataEdit.WPFGUI.Commands.ApplicationExCommands.
                    DataCleanerOpenFile,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDataCleanerOpenFile),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDataCleanerOpenFile)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentExport,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentExport),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentExport)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentExportToExcel,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentExportToExcel,
                        false),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentExportToExcel,
                        false)),
            new(DataEdit.WPFGUI.Commands.DocumentCommands.
                    DocumentExportToExcelAll,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDocumentExportToExcel,
                        true),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDocumentExportToExcel,
                        true)),
            new(DataEdit.WPFGUI.Commands.ApplicationExCommands.
                    DataProfilesEdit,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDataProfilesEdit),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDataProfilesEdit)),
            new(DataEdit.WPFGUI.Commands.ApplicationExCommands.
                    CommandsEdit,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCommandsEdit),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCommandsEdit)),
            new(DataEdit.WPFGUI.Commands.ApplicationExCommands.
                    ShowCommandLineParameters,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandShowCommandLineParameters),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandShowCommandLineParameters)),
            new(WelmeLio.ApplicationCore.WPF.Commands.
                CoreCommands.Options,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandShowOptions),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandShowOptions)),
            new(WelmeLio.ApplicationCore.WPF.Commands.
                CoreCommands.About,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandShowAbout),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandShowAbout)),
            new(WelmeLio.ApplicationCore.WPF.Commands.
                CoreCommands.CheckLicense,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCheckLicense),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCheckLicense)),
            new(WelmeLio.ApplicationCore.WPF.Commands.
                CoreCommands.CheckVersion,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCheckVersion),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCheckVersion)),
            new(WelmeLio.ApplicationCore.WPF.Commands.
                CoreCommands.CheckNetwork,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCheckNetwork),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCheckNetwork)),
            new(WelmeLio.ApplicationCore.WPF.Commands.
                CoreCommands.ManageLicenses,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandActionManageLicenses),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandActionManageLicenses)),
            // Editor & Record
            new(ApplicationCommands.Cut,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCut),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCut)),
            new(ApplicationCommands.Copy,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCopy),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCopy)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    CopyHTML,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCopyHTML, false),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCopyHTML,
                    false)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    CopyHTMLAll,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCopyHTML,
                    true),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCopyHTML,
                    true)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    CopyColumnNames,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCopyColumnNames),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCopyColumnNames)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    CopyColumnNamesAll,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCopyColumnNames,
                    true),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCopyColumnNames,
                    true)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    CopyColumnNameList,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCopyColumnNameList),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCopyColumnNameList)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    CopyColumnNameListAll,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCopyColumnNameList,
                        true),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCopyColumnNameList,
                        true)),
            new(DataEdit.WPFGUI.Commands.DirectCommands.
                    CopyOther,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCopyOther),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCopyOther)),
            new(ApplicationCommands.Paste,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.Overwrite),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.Overwrite)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    PasteInsert,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.BeforeCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.BeforeCell)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    PasteAppend,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.BeyondLast),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.BeyondLast)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    PasteTransparent,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.Transparent),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandPaste,
                        Constants.CellPlacement.Transparent)),
            new(ApplicationCommands.Delete,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandDelete),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandDelete)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewHide,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsShow,
                        false),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsShow,
                        false)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewShow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsShow,
                        true),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsShow,
                        true)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewMoveShow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        null),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        null)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewMoveFirst,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.First),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.First)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewMoveLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.Previous),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.Previous)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewMoveRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.Next),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.Next)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewMoveLast,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.Last),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewMoveView,
                        Constants.MovementHorizontal.Last)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewFreeze,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnFreeze,
                        true),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnFreeze,
                        true)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewUnFreeze,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsUnfreeze,
                        false),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsUnfreeze,
                        false)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewSortAscending,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsSort,
                        SortDirection.Ascending),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsSort,
                        SortDirection.Ascending)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewSortDescending,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsSort,
                        SortDirection.Descending),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsSort,
                        SortDirection.Descending)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewHideEmpty,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsViewHideEmpty),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.
                            CommandColumnsViewHideEmpty)),
            new(DataEdit.WPFGUI.Commands.ColumnViewCommands.
                    ColumnsViewReset,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsReset,
                        false),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsReset,
                        false)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsEditSchema,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsEditSchema),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsEditSchema)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsDetectTypes,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsDetectType),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsDetectType)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsUpdateSchema,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsUpdateSchema),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsUpdateSchema)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnRename,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandColumnRename),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandColumnRename)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsMoveShow,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandColumnsMove,
                    null),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandColumnsMove,
                    null)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsMoveFirst,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.First),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.First)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsMoveLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.Previous),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.Previous)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsMoveRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.Next),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.Next)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsMoveLast,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.Last),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsMove,
                        Constants.MovementHorizontal.Last)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsAddLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsAdd,
                        Constants.CellPlacement.BeforeCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsAdd,
                        Constants.CellPlacement.BeforeCell)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsAddRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsAdd,
                        Constants.CellPlacement.AfterCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsAdd,
                        Constants.CellPlacement.AfterCell)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsAddAppend,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsAdd,
                        Constants.CellPlacement.BeyondLast),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsAdd,
                        Constants.CellPlacement.BeyondLast)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsDuplicateLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsDuplicate,
                        Constants.CellPlacement.BeforeCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsDuplicate,
                        Constants.CellPlacement.BeforeCell)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsDuplicateRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsDuplicate,
                        Constants.CellPlacement.AfterCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsDuplicate,
                        Constants.CellPlacement.AfterCell)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsDelete,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandColumnsDelete),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandColumnsDelete)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsClear,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsClear,
                        Constants.SelectionScope.Column),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsClear,
                        Constants.SelectionScope.Column)),
            new(DataEdit.WPFGUI.Commands.ColumnCommands.
                    ColumnsDeleteEmpty,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandColumnsDeleteEmpty),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandColumnsDeleteEmpty)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsMoveShow,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    null),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    null)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsMoveTop,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.First),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.First)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsMoveUp,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.Previous),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.Previous)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsMoveDown,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.Next),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.Next)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsMoveBottom,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.Last),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsMove,
                    Constants.MovementVirtical.Last)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsAddConstruct,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowAddConstruct),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowAddConstruct)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsAddConstructFirst,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowAddConstructFirst),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowAddConstructFirst)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsRemove,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowRemove,
                    true),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowRemove,
                    true)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsRemoveEmpty,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowRemoveEmpty,
                        true),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowRemoveEmpty,
                        true)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsRemoveDuplicate,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowRemoveDuplicate,
                        true),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowRemoveDuplicate,
                        true)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsRemoveAll,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowRemoveAll,
                    true),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowRemoveAll,
                    true)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsViewFreeze,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowFreeze,
                    true),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowFreeze,
                    true)),
            new(DataEdit.WPFGUI.Commands.RowViewCommands.
                    RowsViewUnFreeze,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsUnfreeze,
                    false),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsUnfreeze,
                    false)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowSortAscending,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowsSort,
                        SortDirection.Ascending),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowsSort,
                        SortDirection.Ascending)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowSortDescending,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowsSort,
                        SortDirection.Descending),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowsSort,
                        SortDirection.Descending)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowSortClear,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsSortClear),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsSortClear)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowPagePerRow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandShowPagePerRow,
                        Constants.CellPlacement.BeforeCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandShowPagePerRow,
                        Constants.CellPlacement.BeforeCell)),
            new(DataEdit.WPFGUI.Commands.RowCommands.RowsAddAbove,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsAdd,
                    Constants.CellPlacement.BeforeCell),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsAdd,
                    Constants.CellPlacement.BeforeCell)),
            new(DataEdit.WPFGUI.Commands.RowCommands.RowsAddBelow,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsAdd,
                    Constants.CellPlacement.AfterCell),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsAdd,
                    Constants.CellPlacement.AfterCell)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsAddAppend,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsAdd,
                    Constants.CellPlacement.BeyondLast),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsAdd,
                    Constants.CellPlacement.BeyondLast)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsDuplicateAbove,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowsDuplicate,
                        Constants.CellPlacement.BeforeCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowsDuplicate,
                        Constants.CellPlacement.BeforeCell)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsDuplicateBelow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandRowsDuplicate,
                        Constants.CellPlacement.AfterCell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandRowsDuplicate,
                        Constants.CellPlacement.AfterCell)),
            new(DataEdit.WPFGUI.Commands.RowCommands.RowsDelete,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsDelete),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsDelete)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    MakeRowHeader,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandMakeRowHeader),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandMakeRowHeader)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    MakeHeaderRow,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandMakeHeaderRow),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandMakeHeaderRow)),
            new(DataEdit.WPFGUI.Commands.RowCommands.RowsClear,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsClear,
                        Constants.SelectionScope.Row),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsClear,
                        Constants.SelectionScope.Row)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsDeleteEmpty,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsDeleteEmpty),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsDeleteEmpty)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsDeleteDuplicate,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsDeleteDuplicate),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsDeleteDuplicate)),
            new(DataEdit.WPFGUI.Commands.RowCommands.
                    RowsDeleteAll,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRowsDeleteAll),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandRowsDeleteAll)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsEditOverwrite,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCellsEdit,
                    true),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCellsEdit,
                    true)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsEditAppend,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCellsEdit,
                    false),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCellsEdit,
                    false)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsClear,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsClear,
                        Constants.SelectionScope.Cell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsClear,
                        Constants.SelectionScope.Cell)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsInsertShiftUp,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Up),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsInsertShiftDown,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsInsertShiftLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Left),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsInsertShiftRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsInsert,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDeleteShiftUp,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCellsDelete,
                    Constants.MovementCell.Up),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCellsDelete,
                    Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDeleteShiftDown,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDelete,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDelete,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDeleteShiftLeft,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCellsDelete,
                    Constants.MovementCell.Left),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCellsDelete,
                    Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDeleteShiftRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDelete,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDelete,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsFillCopyUp,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCellsFillCopy,
                    Constants.MovementCell.Up),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCellsFillCopy,
                    Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsFillCopyDown,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsFillCopy,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsFillCopy,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsFillCopyLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsFillCopy,
                        Constants.MovementCell.Left),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsFillCopy,
                        Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsFillCopyRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsFillCopy,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsFillCopy,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDuplicateFromAbove,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateFrom,
                        Constants.MovementCell.Up),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateFrom,
                        Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDuplicateFromBelow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateFrom,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateFrom,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDuplicateFromLeft,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCellsDuplicateFrom,
                    Constants.MovementCell.Left),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCellsDuplicateFrom,
                    Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                CellsDuplicateFromRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateFrom,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateFrom,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDuplicateToAbove,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Up),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDuplicateToBelow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDuplicateToLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Left),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsDuplicateToRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsDuplicateTo,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsShiftShow,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandCellsShift,
                    null),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandCellsShift,
                    null)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsShiftUp,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Up),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsShiftDown,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsShiftLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Left),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsShiftRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsShift,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                CellsRotateShow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        null),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        null)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsRotateUp,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Up),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                CellsRotateDown,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsRotateLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Left),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsRotateRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsRotate,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveOverShow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        null),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        null)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveOverUp,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Up),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveOverDown,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                CellsMoveOverLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Left),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveOverRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveOver,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveThroughShow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        null),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        null)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveThroughUp,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Up),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Up)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveThroughDown,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Down),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Down)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveThroughLeft,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Left),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Left)),
            new(DataEdit.WPFGUI.Commands.CellCommands.
                    CellsMoveThroughRight,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Right),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandCellsMoveThrough,
                        Constants.MovementCell.Right)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    AutoSizeColumnWidth,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandAutoSizeColumnWidth),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandAutoSizeColumnWidth)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    AutoSizeRowHeightSingle,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSetLineHeightMode,
                        LineSizeMode.Size),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSetLineHeightMode,
                        LineSizeMode.Size)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    AutoSizeRowHeightMulti,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSetLineHeightMode,
                        LineSizeMode.Lines),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSetLineHeightMode,
                        LineSizeMode.Lines)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    AutoSizeRowHeightWrap,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSetLineHeightMode,
                        LineSizeMode.Wrap),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSetLineHeightMode,
                        LineSizeMode.Wrap)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                ZoomIn,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandZoom,
                        Constants.ZoomDirection.Increase),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandZoom,
                        Constants.ZoomDirection.Increase)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ZoomOut,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandZoom,
                        Constants.ZoomDirection.Decrease),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandZoom,
                        Constants.ZoomDirection.Decrease)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    ZoomReset,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandZoom,
                        Constants.ZoomDirection.Reset),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandZoom,
                        Constants.ZoomDirection.Reset)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    SelectRow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Row),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Row)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    SelectColumn,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Column),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Column)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    SelectCells,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Cell),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Cell)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    SelectAll,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Document),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.Document)),
            new(DataEdit.WPFGUI.Commands.GridViewCommands.
                    SelectNone,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.None),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandSelect,
                        Constants.SelectionScope.None)),
            new(ApplicationCommands.Undo,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandUndo),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                    args,
                    ViewModel?.CommandUndo)),
            new(ApplicationCommands.Redo,
            (sender, args) => 
                CommandMap.Exceute(sender,
                    args,
                    ViewModel?.CommandRedo),
            (sender, args) => 
                CommandMap.CanExceute(sender,
                args,
                    ViewModel?.CommandRedo)),
            new(DataEdit.WPFGUI.Commands.DirectCommands.
                    DebugWindow,
                (sender, args) => 
                    CommandMap.Exceute(sender,
                        args,
                        ViewModel?.CommandDebugWindow),
                (sender, args) => 
                    CommandMap.CanExceute(sender,
                        args,
                        ViewModel?.CommandDebugWindow))
        };

    #endregion

    #endregion
}
