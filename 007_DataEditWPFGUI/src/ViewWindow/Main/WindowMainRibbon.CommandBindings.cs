/*
 * Connects the main window's routed commands to commands on its view model, so that raising a
 * routed command runs the matching view-model command. Each entry passes the routed event's sender
 * and args to CommandMap together with the target command. Many entries also add a fixed argument,
 * which lets one view-model command serve several routed commands. For example, RowsAddAbove,
 * RowsAddBelow and RowsAddAppend all use CommandRowsAdd, with placement Left, Right or Append.
 * Panel entries follow a longer chain, DocumentCurrent, then ViewCurrent, then the current panel,
 * so they reach whichever panel is current when the command fires.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.IO;

using Fluent;

using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Accessibility;
using WelmeLio.Core.MVVM.NamingConventions;
using WelmeLio.ApplicationCore.WPF.Banner.Interfaces;

using DataEdit.WPFGUI.ViewModelWindow.Main;
using DataEdit.WPFGUI.Commands;
using WelmeLio.Core.MVVM.NameMapping;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Interaction logic for WindowMainRibbon.xaml
    /// </summary>
    public partial class WindowMainRibbon : RibbonWindow, IBannerWindow
    {
        /// <summary>
        /// Collection of every command binding for the main window, built on first read and then
        /// reused, so all callers get the same collection instance. Each entry pairs a routed
        /// command with two handlers: one runs the view-model command and one answers whether it
        /// can run. WPF only routes a binding once it has been added to an element's
        /// CommandBindings, so reading this property alone activates nothing. Every handler looks
        /// up ViewModel when it is invoked, not when the collection is built. A view model assigned
        /// or replaced after the first read is therefore used without rebuilding the collection.
        /// While ViewModel is null, the null-conditional access hands CommandMap a null command
        /// instead of throwing.
        /// </summary>
        public CommandBindingCollection ViewCommandBindings
        {
            // The getter is the only place the field is assigned in this file. Once it holds a
            // collection, later reads return it unchanged and do not add new bindings.
            get
            {
                // Only the first read, while the field is still null, builds the list. Any later
                // change to the entries below takes effect only for a window whose collection has
                // not yet been created.
                if(_commandBindings == null)
                {
                    // The fixed argument decides which case a shared command handles.
                    // CommandNavigateDocument gets -1 for previous and 1 for next.
                    // CommandNavigateView gets 0 for main, -1 for previous and 1 for next.
                    // CommandCellsClear gets SelectionScope.Column, Row or Selection, depending on
                    // which routed command fired. The "Show" variants of the move, shift and
                    // rotate commands pass null instead of a direction. DocumentCloseAllExclusive
                    // passes ViewModel?.DocumentCurrent, which is read when the command runs, not
                    // when the collection is built.
                    _commandBindings = new CommandBindingCollection { new CommandBinding
                    ( ApplicationExCommands.LocationOpen, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandLocationOpen);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandLocationOpen);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentNew, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentNew);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentNew);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentOpen, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentOpen);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentOpen);})
                    ,new CommandBinding
                    ( DirectCommands.DocumentMoveTo, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentMoveTo);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentMoveTo);})
                    ,new CommandBinding
                    ( DirectCommands.OpenRecentLocation, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentOpenRecentLocation);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentOpenRecentLocation);})
                    ,new CommandBinding
                    ( DirectCommands.OpenRecentFile, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentOpenRecentFile);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentOpenRecentFile);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentNewClipboard, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentFromClipboard);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentFromClipboard);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentNewImport, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentFromImport);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentFromImport);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentNewView, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentFromView);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentFromView);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentImportAppend, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentImportAppend);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentImportAppend);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentImportJoin, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentImportJoin);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentImportJoin);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentImportClipboard, (sender, args) =>
                        {CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentImportClipboard);},
                        (sender, args) => {CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentImportClipboard);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentReload, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentReload);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentReload);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentRefresh, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentRefresh);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentRefresh);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentLock, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentLock, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentLock, true);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentUnlock, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentLock, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentLock, false);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentCopyName, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentCopyPath, DataEdit.Engine.Document.Constant.PathPart.FileName);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentCopyPath, DataEdit.Engine.Document.Constant.PathPart.FileName);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentCopyPath, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentCopyPath, DataEdit.Engine.Document.Constant.PathPart.Directory);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentCopyPath, DataEdit.Engine.Document.Constant.PathPart.Directory);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentCopyFilePath, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentCopyPath, DataEdit.Engine.Document.Constant.PathPart.FilePath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentCopyPath, DataEdit.Engine.Document.Constant.PathPart.FilePath);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentClose, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentClose);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentClose);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentCloseAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentCloseAll);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentCloseAll);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentCloseAllSaved, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentCloseAll, "saved");},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentCloseAll, "saved");})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentCloseAllExclusive, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentCloseAll, ViewModel?.DocumentCurrent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentCloseAll, ViewModel?.DocumentCurrent);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentSave, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentSave);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentSave);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentSaveAs, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentSaveAs);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentSaveAs);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentSaveViewAs, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentSaveViewAs);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentSaveViewAs);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentsSaveAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentSaveAll);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentSaveAll);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentPrint, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentPrint);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentPrint);})
                    ,new CommandBinding
                    ( NavigationExCommands.CommandDocumentFindShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentFindShow);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentFindShow);})
                    ,new CommandBinding
                    ( NavigationExCommands.CommandExecuteShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandExecuteShow);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandExecuteShow);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivateAreaGrid, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.Grid);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.Grid);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivateAreaNavigationPanel, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.PanelNavigable);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.PanelNavigable);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivateAreaPropertiesPanel, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.PanelProperty);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.PanelProperty);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivateAreaActivityPanel, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.PanelMain);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandActivateArea, DataEdit.Engine.Actions.Constant.Execution.ActivationArea.PanelMain);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateDocumentPrevious, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateDocument, -1);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateDocument, -1);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateDocumentNext, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateDocument, 1);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateDocument, 1);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateViewMain, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateView, 0);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateView, 0);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateViewPrevious, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateView, -1);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateView, -1);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateViewNext, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateView, 1);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateView, 1);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateGotoColumnWidth, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateGotoColumnWidth);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateGotoColumnWidth);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateGotoRow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateGotoRow);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateGotoRow);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateGotoColumn, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateGotoColumn);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateGotoColumn);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowFilter, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowFilter);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowFilter);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowQuickFilter, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowQuickFilter);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowQuickFilter);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowFilter, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowFilter);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowFilter);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowDuplicateRows, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowDuplicateRows);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowDuplicateRows);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowConstruct, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowConstruct);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowConstruct);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewDuplicateCurrent, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewDuplicateCurrent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewDuplicateCurrent);})
                    ,new CommandBinding
                    ( NavigationExCommands.MessageBarClose, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandMessageBarClose);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandMessageBarClose);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewCloseCurrent, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewCloseCurrent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewCloseCurrent);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowFilterAddInclusive, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowFilterAddInclusive);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowFilterAddInclusive);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowFilterAddExclusive, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowFilterAddExclusive);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowFilterAddExclusive);})
                    ,new CommandBinding
                    ( NavigationExCommands.ViewShowConstructFromSearch, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewShowConstructFromSearch);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewShowConstructFromSearch);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewSetLoad, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewSetLoad);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewSetLoad);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewSetSave, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewSetSave);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewSetSave);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewLayoutCopy, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewLayoutCopy);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewLayoutCopy);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewLayoutPaste, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewLayoutPaste, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewLayoutPaste, false);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewLayoutPasteAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewLayoutPasteAll, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewLayoutPasteAll, true);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewLayoutNew, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewLayoutNew);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewLayoutNew);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewLayoutOpenCurrent, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewLayoutOpenCurrent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewLayoutOpenCurrent);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewLayoutOpenClipboard, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewLayoutOpenClipboard);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewLayoutOpenClipboard);})
                    ,new CommandBinding
                    ( GridViewCommands.ViewLayoutOpenFile, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewLayoutOpenFile);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewLayoutOpenFile);})
                    ,new CommandBinding
                    ( DirectCommands.ViewNavigateRow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewNavigateRow);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewNavigateRow);})
                    ,new CommandBinding
                    ( DirectCommands.ViewNavigateColumn, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewNavigateColumn);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewNavigateColumn);})
                    ,new CommandBinding
                    ( DirectCommands.ViewNavigateCell, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandViewNavigateCell);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandViewNavigateCell);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateShowLocations, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.LocationsPath );},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.LocationsPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.DetailShowDocumentProperties, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.PropertiesPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.PropertiesPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.DetailShowViewList, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ViewsPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ViewsPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.DetailShowViewLayout, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ViewLayoutPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ViewLayoutPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.DetailShowCellView, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellEditPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellEditPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.DetailShowCommandList, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CommandsPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CommandsPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowSearch, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.SearchPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.SearchPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowReplace, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ReplacePath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ReplacePath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowSort, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.SortPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.SortPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowColumnTools, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnToolsPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnToolsPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowRowTools, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowToolsPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowToolsPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowCellTools, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellToolsPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellToolsPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowToolbox, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBoxPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBoxPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowDataCleaner, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.DataCleanerPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.DataCleanerPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowSummary, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.SummaryPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.SummaryPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityShowGraph, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.GraphPath);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.GraphPath);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextAdd, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextAdd);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextAdd);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextExpression, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextExpression);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextExpression);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextRandom, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextRandom);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextRandom);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextPad, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextPad);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextPad);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextRemove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextRemove);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextRemove);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextReplace, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextReplace);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextReplace);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextReplaceLookup, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextReplaceLookup);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextReplaceLookup);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextReverse, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextReverse);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextReverse);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxTextFormat, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextFormat);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_TextFormat);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxSpaceAdd, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_SpaceAdd);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_SpaceAdd);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxSpaceRemove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_SpaceRemove);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_SpaceRemove);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxNumberAdd, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NumberAdd);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NumberAdd);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxNumberRemove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NumberRemove);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NumberRemove);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxNumberReplace, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NumberReplace);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NumberReplace);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxDateTimeAdd, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_DateTimeAdd);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_DateTimeAdd);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxDateTimeReplace, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_DateTimeReplace);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_DateTimeReplace);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxChangeCase, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_ChangeCase);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_ChangeCase);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxNameSplit, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NameSplit);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_NameSplit);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxURLSplit, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_URLSplit);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_URLSplit);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxHTMLEncode, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_HTMLEncode);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_HTMLEncode);})
                    ,new CommandBinding
                    ( NavigationExCommands.ToolBoxHTMLExtract, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_HTMLExtract);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ToolBox_HTMLExtract);})
                    ,new CommandBinding
                    ( NavigationExCommands.ColumnToolsSplitChar, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Split_Char);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Split_Char);})
                    ,new CommandBinding
                    ( NavigationExCommands.ColumnToolsSplitPos, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Split_Pos);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Split_Pos);})
                    ,new CommandBinding
                    ( NavigationExCommands.ColumnToolsMerge, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Merge);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Merge);})
                    ,new CommandBinding
                    ( NavigationExCommands.ColumnToolsPivot, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Pivot);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.ColumnTools_Pivot);})
                    ,new CommandBinding
                    ( NavigationExCommands.RowToolsSplit, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_Split);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_Split);})
                    ,new CommandBinding
                    ( NavigationExCommands.RowToolsMerge, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_Merge);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_Merge);})
                    ,new CommandBinding
                    ( NavigationExCommands.RowToolsPivot, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_Pivot);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_Pivot);})
                    ,new CommandBinding
                    ( NavigationExCommands.RowToolsDeleteDuplicate, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_DeleteDuplicate);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_DeleteDuplicate);})
                    ,new CommandBinding
                    ( NavigationExCommands.RowToolsDeleteEmpty, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_DeleteEmpty);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.RowTools_DeleteEmpty);})
                    ,new CommandBinding
                    ( NavigationExCommands.CellToolsFillStep, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillStep);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillStep);})
                    ,new CommandBinding
                    ( NavigationExCommands.CellToolsFillCalculated, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillCalculated);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillCalculated);})
                    ,new CommandBinding
                    ( NavigationExCommands.CellToolsFillExpression, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillExpression);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillExpression);})
                    ,new CommandBinding
                    ( NavigationExCommands.CellToolsFillLookup, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillLookup);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigatePath, Navigator.Constant.NavigationPaths.CellTools_FillLookup);})
                    ,new CommandBinding
                    ( NavigationExCommands.NavigateCloseCurrent, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandNavigateCloseCurrent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandNavigateCloseCurrent);})
                    ,new CommandBinding
                    ( NavigationExCommands.DetailCloseCurrent, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDetailCloseCurrent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDetailCloseCurrent);})
                    ,new CommandBinding
                    ( NavigationExCommands.ActivityCloseCurrent, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandActivityCloseCurrent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandActivityCloseCurrent);})
                    ,new CommandBinding
                    ( PanelCommands.PanelMoveFirst, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMoveFirst);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMoveFirst);})
                    ,new CommandBinding
                    ( PanelCommands.PanelMovePrevious, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMovePrevious);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMovePrevious);})
                    ,new CommandBinding
                    ( PanelCommands.PanelMoveNext, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMoveNext);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMoveNext);})
                    ,new CommandBinding
                    ( PanelCommands.PanelMoveLast, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMoveLast);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrentNavigable?.CommandMoveLast);})
                    ,new CommandBinding
                    ( PanelCommands.PanelUpdateAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrent?.CommandUpdateAll);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrent?.CommandUpdateAll);})
                    ,new CommandBinding
                    ( PanelCommands.PanelRefresh, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrent?.CommandRefresh);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.DocumentCurrent?.ViewCurrent?.PanelCurrent?.CommandRefresh);})
                    ,new CommandBinding
                    ( ApplicationExCommands.DataCleanerNew, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDataCleanerNew);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDataCleanerNew);})
                    ,new CommandBinding
                    ( ApplicationExCommands.DataCleanerOpenFile, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDataCleanerOpenFile);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDataCleanerOpenFile);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentExport, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentExport);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentExport);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentExportToExcel, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentExportToExcel, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentExportToExcel, false);})
                    ,new CommandBinding
                    ( DocumentCommands.DocumentExportToExcelAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDocumentExportToExcel, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDocumentExportToExcel, true);})
                    ,new CommandBinding
                    ( ApplicationExCommands.DataProfilesEdit, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDataProfilesEdit);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDataProfilesEdit);})
                    ,new CommandBinding
                    ( ApplicationExCommands.CommandsEdit, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCommandsEdit);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCommandsEdit);})
                    ,new CommandBinding
                    ( ApplicationExCommands.ShowCommandLineParameters, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandShowCommandLineParameters);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandShowCommandLineParameters);})
                    ,new CommandBinding
                    ( WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.Options, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandShowOptions);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandShowOptions);})
                    ,new CommandBinding
                    ( WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.About, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandShowAbout);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandShowAbout);})
                    ,new CommandBinding
                    ( WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.CheckLicense, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCheckLicense);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCheckLicense);})
                    ,new CommandBinding
                    ( WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.CheckVersion, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCheckVersion);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCheckVersion);})
                    ,new CommandBinding
                    ( WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.CheckNetwork, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCheckNetwork);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCheckNetwork);})
                    ,new CommandBinding
                    ( WelmeLio.ApplicationCore.WPF.Commands.CoreCommands.ManageLicenses, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandActionManageLicenses);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandActionManageLicenses);})
                    ,new CommandBinding
                    ( ApplicationCommands.Cut, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCut);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCut);})
                    ,new CommandBinding
                    ( ApplicationCommands.Copy, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopy);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopy);})
                    ,new CommandBinding
                    ( GridViewCommands.CopyHTML, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopyHTML, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopyHTML, false);})
                    ,new CommandBinding
                    ( GridViewCommands.CopyHTMLAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopyHTML, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopyHTML, true);})
                    ,new CommandBinding
                    ( GridViewCommands.CopyColumnNames, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopyColumnNames);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopyColumnNames);})
                    ,new CommandBinding
                    ( GridViewCommands.CopyColumnNamesAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopyColumnNames, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopyColumnNames, true);})
                    ,new CommandBinding
                    ( GridViewCommands.CopyColumnNameList, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopyColumnNameList);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopyColumnNameList);})
                    ,new CommandBinding
                    ( GridViewCommands.CopyColumnNameListAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopyColumnNameList, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopyColumnNameList, true);})
                    ,new CommandBinding
                    ( DirectCommands.CopyOther, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCopyOther);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCopyOther);})
                    ,new CommandBinding
                    ( ApplicationCommands.Paste, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Overwrite);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Overwrite);})
                    ,new CommandBinding
                    ( GridViewCommands.PasteInsert, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);})
                    ,new CommandBinding
                    ( GridViewCommands.PasteAppend, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Append);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Append);})
                    ,new CommandBinding
                    ( GridViewCommands.PasteTransparent, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Transparent);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandPaste, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Transparent);})
                    ,new CommandBinding
                    ( ApplicationCommands.Delete, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDelete);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDelete);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewHide, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsShow, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsShow, false);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsShow, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsShow, true);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewMoveShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsViewMoveView, null);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsViewMoveView, null);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewMoveFirst, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.First);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.First);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewMoveLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Left);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewMoveRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Right);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewMoveLast, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Last);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsViewMoveView, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Last);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewFreeze, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnFreeze, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnFreeze, true);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewUnFreeze, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsUnfreeze, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsUnfreeze, false);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewSortAscending, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Ascending);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Ascending);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewSortDescending, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Descending);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Descending);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewHideEmpty, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsViewHideEmpty);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsViewHideEmpty);})
                    ,new CommandBinding
                    ( ColumnViewCommands.ColumnsViewReset, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsReset, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsReset, false);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsEditSchema, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsEditSchema);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsEditSchema);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsDetectTypes, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsDetectType);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsDetectType);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsUpdateSchema, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsUpdateSchema);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsUpdateSchema);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnRename, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnRename);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnRename);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsMoveShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsMove, null);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsMove, null);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsMoveFirst, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.First);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.First);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsMoveLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Left);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsMoveRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Right);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsMoveLast, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Last);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsMove, DataEdit.Engine.Actions.Constant.Activity.MovementHorizontal.Last);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsAddLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsAddRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsAddAppend, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Append);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Append);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsDuplicateLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsDuplicateRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsDelete, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsDelete);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsDelete);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsClear, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsClear, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Column);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsClear, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Column);})
                    ,new CommandBinding
                    ( ColumnCommands.ColumnsDeleteEmpty, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandColumnsDeleteEmpty);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandColumnsDeleteEmpty);})
                    ,new CommandBinding
                    ( RowCommands.RowsMoveShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsMove, null);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsMove, null);})
                    ,new CommandBinding
                    ( RowCommands.RowsMoveTop, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Top);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Top);})
                    ,new CommandBinding
                    ( RowCommands.RowsMoveUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Up);})
                    ,new CommandBinding
                    ( RowCommands.RowsMoveDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Down);})
                    ,new CommandBinding
                    ( RowCommands.RowsMoveBottom, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Bottom);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsMove, DataEdit.Engine.Actions.Constant.Activity.MovementVertical.Bottom);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsAddConstruct, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowAddConstruct);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowAddConstruct);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsAddConstructFirst, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowAddConstructFirst);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowAddConstructFirst);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsRemove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowRemove, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowRemove, true);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsRemoveEmpty, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowRemoveEmpty, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowRemoveEmpty, true);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsRemoveDuplicate, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowRemoveDuplicate, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowRemoveDuplicate, true);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsRemoveAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowRemoveAll, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowRemoveAll, true);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsViewFreeze, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowFreeze, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowFreeze, true);})
                    ,new CommandBinding
                    ( RowViewCommands.RowsViewUnFreeze, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsUnfreeze, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsUnfreeze, false);})
                    ,new CommandBinding
                    ( RowCommands.RowSortAscending, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Ascending);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Ascending);})
                    ,new CommandBinding
                    ( RowCommands.RowSortDescending, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Descending);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsSort, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.SortDirection.Descending);})
                    ,new CommandBinding
                    ( RowCommands.RowSortClear, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsSortClear);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsSortClear);})
                    ,new CommandBinding
                    ( RowCommands.RowPagePerRow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandShowPagePerRow, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandShowPagePerRow, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);})
                    ,new CommandBinding
                    ( RowCommands.RowsAddAbove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);})
                    ,new CommandBinding
                    ( RowCommands.RowsAddBelow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);})
                    ,new CommandBinding
                    ( RowCommands.RowsAddAppend, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Append);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsAdd, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Append);})
                    ,new CommandBinding
                    ( RowCommands.RowsDuplicateAbove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Left);})
                    ,new CommandBinding
                    ( RowCommands.RowsDuplicateBelow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsDuplicate, DataEdit.Engine.Actions.Constant.Activity.CellPlacement.Right);})
                    ,new CommandBinding
                    ( RowCommands.RowsDelete, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsDelete);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsDelete);})
                    ,new CommandBinding
                    ( RowCommands.MakeRowHeader, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandMakeRowHeader);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandMakeRowHeader);})
                    ,new CommandBinding
                    ( RowCommands.MakeHeaderRow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandMakeHeaderRow);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandMakeHeaderRow);})
                    ,new CommandBinding
                    ( RowCommands.RowsClear, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsClear, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Row);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsClear, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Row);})
                    ,new CommandBinding
                    ( RowCommands.RowsDeleteEmpty, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsDeleteEmpty);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsDeleteEmpty);})
                    ,new CommandBinding
                    ( RowCommands.RowsDeleteDuplicate, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsDeleteDuplicate);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsDeleteDuplicate);})
                    ,new CommandBinding
                    ( RowCommands.RowsDeleteAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRowsDeleteAll);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRowsDeleteAll);})
                    ,new CommandBinding
                    ( CellCommands.CellsEditOverwrite, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsEdit, true);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsEdit, true);})
                    ,new CommandBinding
                    ( CellCommands.CellsEditAppend, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsEdit, false);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsEdit, false);})
                    ,new CommandBinding
                    ( CellCommands.CellsClear, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsClear, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Selection);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsClear, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Selection);})
                    ,new CommandBinding
                    ( CellCommands.CellsInsertShiftUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsInsertShiftDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsInsertShiftLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsInsertShiftRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsInsert, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsDeleteShiftUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsDeleteShiftDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsDeleteShiftLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsDeleteShiftRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDelete, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillCopyUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillCopyDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillCopyLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillCopyRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillCopy, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillEmptyUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillEmptyDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillEmptyLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsFillEmptyRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsFillEmpty, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsRemoveDuplicateUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsRemoveDuplicateDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsRemoveDuplicateLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsRemoveDuplicateRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRemoveDuplicate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateFromAbove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateFromBelow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateFromLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateFromRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateFrom, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateToAbove, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateToBelow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateToLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsDuplicateToRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsDuplicateTo, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsShiftShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsShift, null);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsShift, null);})
                    ,new CommandBinding
                    ( CellCommands.CellsShiftUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsShiftDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsShiftLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsShiftRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsShift, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsRotateShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRotate, null);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRotate, null);})
                    ,new CommandBinding
                    ( CellCommands.CellsRotateUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsRotateDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsRotateLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsRotateRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsRotate, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveOverShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveOver, null);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveOver, null);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveOverUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveOverDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveOverLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveOverRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveOver, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveThroughShow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveThrough, null);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveThrough, null);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveThroughUp, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveThroughDown, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveThroughLeft, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left);})
                    ,new CommandBinding
                    ( CellCommands.CellsMoveThroughRight, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandCellsMoveThrough, DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right);})
                    ,new CommandBinding
                    ( GridViewCommands.AutoSizeColumnWidth, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandAutoSizeColumnWidth);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandAutoSizeColumnWidth);})
                    ,new CommandBinding
                    ( GridViewCommands.AutoSizeRowHeightSingle, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSetLineHeightMode, WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.LineSizeMode.Single);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSetLineHeightMode, WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.LineSizeMode.Single);})
                    ,new CommandBinding
                    ( GridViewCommands.AutoSizeRowHeightMulti, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSetLineHeightMode, WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.LineSizeMode.Multi);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSetLineHeightMode, WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.LineSizeMode.Multi);})
                    ,new CommandBinding
                    ( GridViewCommands.AutoSizeRowHeightWrap, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSetLineHeightMode, WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.LineSizeMode.Wrap);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSetLineHeightMode, WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant.LineSizeMode.Wrap);})
                    ,new CommandBinding
                    ( GridViewCommands.ZoomIn, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandZoom, DataEdit.Engine.Actions.Constant.Activity.ZoomDirection.In);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandZoom, DataEdit.Engine.Actions.Constant.Activity.ZoomDirection.In);})
                    ,new CommandBinding
                    ( GridViewCommands.ZoomOut, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandZoom, DataEdit.Engine.Actions.Constant.Activity.ZoomDirection.Out);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandZoom, DataEdit.Engine.Actions.Constant.Activity.ZoomDirection.Out);})
                    ,new CommandBinding
                    ( GridViewCommands.ZoomReset, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandZoom, DataEdit.Engine.Actions.Constant.Activity.ZoomDirection.Default);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandZoom, DataEdit.Engine.Actions.Constant.Activity.ZoomDirection.Default);})
                    ,new CommandBinding
                    ( GridViewCommands.SelectRow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Row);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Row);})
                    ,new CommandBinding
                    ( GridViewCommands.SelectColumn, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Column);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Column);})
                    ,new CommandBinding
                    ( GridViewCommands.SelectCells, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Selection);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.Selection);})
                    ,new CommandBinding
                    ( GridViewCommands.SelectAll, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.All);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.All);})
                    ,new CommandBinding
                    ( GridViewCommands.SelectNone, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.None);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandSelect, DataEdit.Engine.Actions.Constant.Activity.SelectionScope.None);})
                    ,new CommandBinding
                    ( ApplicationCommands.Undo, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandUndo);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandUndo);})
                    ,new CommandBinding
                    ( ApplicationCommands.Redo, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandRedo);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandRedo);})
                    ,new CommandBinding
                    ( DirectCommands.DebugWindow, (sender, args) =>
                        { CommandMap.Exceute (sender, args, ViewModel?.CommandDebugWindow);},
                        (sender, args) => {CommandMap.CanExceute (sender, args, ViewModel?.CommandDebugWindow);}) };
                }

                // Returns the cached collection. Callers that add or remove entries change the
                // same instance that later reads return.
                return _commandBindings;
            }
        }
    }
}
