/*
 * Exposes the main window's cell, zoom, select and undo/redo commands as lazily created
 * RelayCommands, and implements the execute and can-execute handlers for clipboard, column and row
 * actions. Most handlers forward to DocumentCurrent: the execute side builds a command-action
 * object and passes it, with the UI parameter, to ProcessCommandAction or StartCommandAction. The
 * can-execute side asks the same action type's static CanExecute, passing the document's
 * ActionContext, which is null when no document is open. Clipboard handlers first resolve a data
 * profile from IDataEditResourceService and turn it into the action's default format. Some
 * handlers instead check SubPanelType, open a block panel when called without a parameter, or open
 * the schema editor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Conversion;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.MVVM.Interface.Dialog;
using DataEdit.Engine.Actions.Chart.Chart;
using DataEdit.Engine.Actions.Direct;
using DataEdit.Engine.Actions.Direct.Edit;
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Direct.GridView;
using DataEdit.Engine.Actions.Direct.Matrix;
using DataEdit.Engine.Actions.Direct.Navigate;
using DataEdit.Engine.Actions.Direct.SettingMeta;
using DataEdit.Engine.Actions.Direct.TextFile;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Model;
using DataEdit.Engine.Actions.Print.Print;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Helper;
using DataEdit.Engine.Internal.Extension;
using DataEdit.Engine.Internal.Matrix;
using DataEdit.Engine.Internal.Service;
using DataEdit.WPFGUI.ActionView.Debug;
using DataEdit.WPFGUI.ActionView.GridView;
using DataEdit.WPFGUI.ActionView.Report;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Controls.Dialog.Color;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Service.ActionProcess;
using DataEdit.WPFGUI.Service.Debug;
using DataEdit.WPFGUI.Service.DragDrop;
using DataEdit.WPFGUI.Service.DropData;
using DataEdit.WPFGUI.Service.Print;
using DataEdit.WPFGUI.ViewWindow.DebugView;
using DataEdit.WPFGUI.ViewWindow.Help;
using DataEdit.WPFGUI.ViewWindow.Help.Params;
using DataEdit.WPFGUI.ViewWindow.Main.Dock.PanelFilter;
using DataEdit.WPFGUI.ViewWindow.Main.DragDrop.ListManager;
using DataEdit.WPFGUI.ViewWindow.Main.Instruction;
using DataEdit.WPFGUI.ViewWindow.Main.Instruction.SeriesInfo;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.ModelExtra.ValueItemProvider;
using DataEdit.WPFGUI.ViewWindow.Main.Page;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.TextFile.Renderer;
using DataEdit.WPFGUI.ViewWindow.MasterFilter.Params;
using DataEdit.WPFGUI.ViewWindow.Matrix;
using DataEdit.WPFGUI.ViewWindow.RegionEdit;
using DataEdit.WPFGUI.ViewWindow.Report;
using DataEdit.WPFGUI.ViewWindow.Report.Params;
using DataEdit.WPFGUI.ViewWindow.ReshapeEdit.Params;
using DataEdit.WPFGUI.ViewWindow.ReshapeEdit.ReshapeWindow;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Params;
using DataEdit.WPFGUI.ViewWindow.SchemaFilter;
using DataEdit.WPFGUI.ViewWindow.SchemaFilter.Params;
using DataEdit.WPFGUI.ViewWindow.ViewNavigate;
using DataEdit.WPFGUI.ViewWindow.ViewNavigate.Choose;
using DataEdit.WPFGUI.ViewWindow.ViewNavigate.Interface;
using DataEdit.WPFGUI.ViewWindow.ViewProfileEdit;
using DataEdit.WPFGUI.ViewWindow.ViewProfileEdit.Params;
using DataEdit.WPFGUI.ViewWindow.ViewTextFile;
using DataEdit.WPFGUI.ViewWindow.ViewTextFile.Params;
using DataEdit.WPFGUI.ViewWindow.Word.View;
using DataEdit.WPFGUI.ViewWindow.Word.View.Params;
using DataEdit.WPFGUI.ViewWindow.WordSearch;
using DataEdit.WPFGUI.ViewWindow.WordSearch.Params;
using DataEdit.WPFGUI.ViewWindow.WordSearch.Procedure;
using DataEdit.WPFGUI.ViewWindow.WordSearch.Procedure.SearchAction;
using DataEdit.WPFGUI.ViewWindow.WordSearch.Procedure.SearchResult;
using Microsoft.Win32;
using WelmeLio.ApplicationCore.WPF.Action;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.ApplicationCore.WPF.ViewModel.ColorTracker;
using WelmeLio.ApplicationCore.WPFSingle.ViewModel;
using WelmeLio.Core.Architecture.Interruption;
using WelmeLio.Core.Architecture.Interruption.Exception;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Expression;
using WelmeLio.Core.IO.FileSystem;
using WelmeLio.Core.MVVM.Command.Service;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.Interface.DragDrop;
using WelmeLio.Core.MVVM.Languages.Helper;
using WelmeLio.Core.MVVM.Service;
using WelmeLio.Core.MVVM.ViewModel.ListGroup.Service;
using WelmeLio.Core.Text.Serialisation;
using WelmeLio.Core.TextTable.Constant;
using WelmeLio.Core.TextTable.Internal.MetaInfo;
using WelmeLio.Core.TextTable.Statistic;
using WelmeLio.Core.TextTable.Storage.ColumnGroup;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreReadOnly.Sources;
using WelmeLio.Core.WEB.Encode;
using WelmeLio.Core.WEB.Enum;
using WelmeLio.Core.WEBEngine.Search.WebSearch;
using WelmeLio.Core.WEBEngine.Zip;
using WelmeLio.Core.WPFGUI;
using WelmeLio.Core.WPFGUI.Constant;
using WelmeLio.Core.WPFGUI.DialogService;
using WelmeLio.Core.WPFGUI.DialogService.Data;
using WelmeLio.Core.WPFGUI.Visual.Interface;
using WelmeLio.Core.WPFGUITextEditor.Document;
using WelmeLio.Core.WPFGUITextEditor.FileSystemHandle;
using WelmeLio.Core.WPFGUITextEditor.Search;
using WelmeLio.Core.WPFGUITextEditor.TextFile;
using WelmeLio.Core.WPFGUITextEditor.View;
using WelmeLio.Descriptor.InformationDescriptor;
using WelmeLio.Internal.Descriptor.Service.DescriptorExtraInformation;

namespace DataEdit.WPFGUI.ViewWindow.Main;

public partial class WindowMainModel : BaseWindowViewModel, IPageContainer, IDropable
{
    /// <summary>
    /// The ??= builds the RelayCommand on the first read and stores it in the backing field, so
    /// later reads return the same instance. The second delegate supplies CanExecute, which WPF
    /// uses to enable or disable bound controls.
    /// </summary>
    public ICommand CommandCellsInsert =>
        _cmdCellsInsert ??= new RelayCommand(ActionCellsInsert, ActionCanCellsInsert);

    public ICommand CommandCellsDelete =>
        _cmdCellsDelete ??= new RelayCommand(ActionCellsDelete, ActionCanCellsDelete);

    public ICommand CommandCellsFillCopy =>
        _cmdCellsFillCopy ??= new RelayCommand(ActionCellsFillCopy, ActionCanCellsFillCopy);

    public ICommand CommandCellsFillEmpty =>
        _cmdCellsFillEmpty ??= new RelayCommand(ActionCellsFillEmpty, ActionCanCellsFillEmpty);

    public ICommand CommandCellsRemoveDuplicate =>
        _cmdCellsRemoveDuplicate ??= new RelayCommand(ActionCellsRemoveDuplicate, ActionCanCellsRemoveDuplicate);

    public ICommand CommandCellsDuplicateFrom =>
        _cmdCellsDuplicateFrom ??= new RelayCommand(ActionCellsDuplicateFrom, ActionCanCellsDuplicateFrom);

    public ICommand CommandCellsDuplicateTo =>
        _cmdCellsDuplicateTo ??= new RelayCommand(ActionCellsDuplicateTo, ActionCanCellsDuplicateTo);

    /// <summary>
    /// Shift and rotate follow the same lazy pattern, each pairing its execute handler with its own
    /// can-execute check.
    /// </summary>
    public ICommand CommandCellsShift => _cmdCellsShift ??= new RelayCommand(ActionCellsShift, ActionCanCellsShift);

    public ICommand CommandCellsRotate => _cmdCellsRotate ??= new RelayCommand(ActionCellsRotate, ActionCanCellsRotate);

    public ICommand CommandCellsMoveOver =>
        _cmdCellsMoveOver ??= new RelayCommand(ActionCellsMoveOver, ActionCanCellsMoveOver);

    public ICommand CommandCellsMoveThrough =>
        _cmdCellsMoveThrough ??= new RelayCommand(ActionCellsMoveThrough, ActionCanCellsMoveThrough);

    /// <summary>
    /// Line height mode, zoom, select, undo and redo use the same cached-command pattern as the
    /// cell operations above.
    /// </summary>
    public ICommand CommandSetLineHeightMode =>
        _cmdSetLineHeightMode ??= new RelayCommand(ActionSetLineHeightMode, ActionCanSetLineHeightMode);

    public ICommand CommandZoom => _cmdZoom ??= new RelayCommand(ActionZoom, ActionCanZoom);

    public ICommand CommandSelect => _cmdSelect ??= new RelayCommand(ActionSelect, ActionCanSelect);

    public ICommand CommandUndo => _cmdUndo ??= new RelayCommand(ActionUndo, ActionCanUndo);

    public ICommand CommandRedo => _cmdRedo ??= new RelayCommand(ActionRedo, ActionCanRedo);

    /// <summary>
    /// Cut and copy both take their format from the clipboard-default data profile.
    /// </summary>
    private void ActionCut(object objParam)
    {
        // The profile lookup and conversion below run before the null-conditional call, so they
        // happen even when no document is open.
        var document = DocumentCurrent;
        var defaultFormat = ZoneApplication.Current.Services.Locate<IDataEditResourceService>().DataProfiles
            .FindClipboardDefault()
            .ToConfiguration(true);

        // With no current document, the null-conditional skips the action and the resolved format
        // is discarded.
        document?.ProcessCommandAction(new CmdActionCutView
        {
            DefaultFormat = defaultFormat
        }, objParam);
    }

    /// <summary>
    /// When no document is open, the action's CanExecute receives a null context.
    /// </summary>
    private bool ActionCanCut(object objParam)
    {
        return CmdActionCutView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionCopy(object objParam)
    {
        var document = DocumentCurrent;
        var defaultFormat = ZoneApplication.Current.Services.Locate<IDataEditResourceService>().DataProfiles
            .FindClipboardDefault()
            .ToConfiguration(true);

        document?.ProcessCommandAction(new CmdActionCopyView
        {
            DefaultFormat = defaultFormat
        }, objParam);
    }

    private bool ActionCanCopy(object objParam)
    {
        return CmdActionCopyView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Builds the HTML format from the document's main grid font, using its family name and size,
    /// and turns text wrapping on.
    /// </summary>
    private void ActionCopyHTML(object objParam)
    {
        var current = DocumentCurrent;
        // This early return is needed because the format reads GridMainFontInfo from the document;
        // the other clipboard handlers rely on ?. instead.
        if (current == null) return;
        var format = new ConfigurationHTML
        {
            FontName = current.GridMainFontInfo.Family.Source,
            FontSize = current.GridMainFontInfo.Size,
            WrapText = true
        };

        current.ProcessCommandAction(new CmdActionCopyHTML
        {
            DefaultFormat = format
        }, objParam);
    }

    private bool ActionCanCopyHTML(object objParam)
    {
        return CmdActionCopyHTML.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Copies column names using the clipboard-default format, the same way ActionCopy does.
    /// </summary>
    private void ActionCopyColumnNames(object objParam)
    {
        var document = DocumentCurrent;
        var defaultFormat = ZoneApplication.Current.Services.Locate<IDataEditResourceService>().DataProfiles
            .FindClipboardDefault()
            .ToConfiguration(true);

        document?.ProcessCommandAction(
            new CmdActionCopyColumnNamesView { DefaultFormat = defaultFormat }, objParam);
    }

    private bool ActionCanCopyColumnNames(object objParam)
    {
        return CmdActionCopyColumnNamesView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Uses the same action type as ActionCopyColumnNames but leaves DefaultFormat unset, so the
    /// action runs with whatever its property holds by default.
    /// </summary>
    private void ActionCopyColumnNameList(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionCopyColumnNamesView(), objParam);
    }

    /// <summary>
    /// Shares its enablement rule with ActionCanCopyColumnNames, so both commands are enabled or
    /// disabled together.
    /// </summary>
    private bool ActionCanCopyColumnNameList(object objParam)
    {
        return CmdActionCopyColumnNamesView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Copies in a format the caller chooses rather than the fixed clipboard default.
    /// </summary>
    private void ActionCopyOther(object objParam)
    {
        var document = DocumentCurrent;

        // If the command parameter carries a DataProfile, that profile decides the format; if
        // GetParameter yields null, the clipboard default is used. For example, a null parameter
        // gives the same format as ActionCopy.
        var parameter = objParam.GetParameter<DataProfile>()
                        ?? ZoneApplication.Current.Services.Locate<IDataEditResourceService>().DataProfiles
                            .FindClipboardDefault(); //fallback to default

        var defaultFormat = parameter
            .ToConfiguration(true);

        document?.ProcessCommandAction(new CmdActionCopyView
        {
            DefaultFormat = defaultFormat
        }, objParam);
    }

    /// <summary>
    /// Uses the plain copy action's check, because the copy runs through CmdActionCopyView.
    /// </summary>
    private bool ActionCanCopyOther(object objParam)
    {
        return CmdActionCopyView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Paste resolves its profile the same way ActionCopyOther does and also passes clipboard
    /// exchange options.
    /// </summary>
    private void ActionPaste(object objParam)
    {
        var document = DocumentCurrent;
        // The exchange options come from the user settings and are handed to the action as
        // AutoDetectOptions.
        var clipboardOption = SettingsHelper.FetchExchangeOptionsClipboard(AppFacilities.UserSettings);

        var parameter = objParam.GetParameter<DataProfile>()
                        ?? ZoneApplication.Current.Services.Locate<IDataEditResourceService>().DataProfiles
                            .FindClipboardDefault(); //fallback to default

        var defaultFormat = parameter
            .ToConfiguration(true);

        document?.ProcessCommandAction(new CmdActionPasteView
        {
            DefaultFormat = defaultFormat,
            AutoDetectOptions = clipboardOption
        }, objParam);
    }

    private bool ActionCanPaste(object objParam)
    {
        return CmdActionPasteView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionDelete(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionDeleteView(), objParam);
    }

    private bool ActionCanDelete(object objParam)
    {
        return CmdActionDeleteView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// The parameter is read as a bool with a default of false.
    /// </summary>
    private void ActionColumnsShow(object objParam)
    {
        var show = objParam.GetParameter(false);

        // If show is requested while another sub panel is open, the first call only switches to
        // the view layout panel and returns. For example, with show = true and a different panel
        // open, nothing is changed except the panel; a second call with true then reaches the
        // action.
        if (show && SubPanelType != SubPanelType.ViewLayout)
        {
            SubPanelType = SubPanelType.ViewLayout;

            return;
        }

        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnVisibleView(), objParam);
    }

    private bool ActionCanColumnsShow(object objParam)
    {
        return CmdActionColumnVisibleView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Moves columns within the view and is blocked while the view layout sub panel is open.
    /// </summary>
    private void ActionColumnsMoveView(object objParam)
    {
        if (SubPanelType == SubPanelType.ViewLayout) return;
        if (DocumentCurrent == null) return;

        // A null parameter opens the ColumnViewMove block panel for the user instead of moving
        // anything. A non-null parameter goes straight to the move action.
        if (objParam == null)
        {
            DocumentCurrent.BlockPanel = BlockPanelType.ColumnViewMove;
            return;
        }

        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnMoveView(), objParam);
    }

    /// <summary>
    /// Mirrors the execute side: it returns false in view layout or with no document, and true for
    /// a null parameter, because opening the panel needs no action context.
    /// </summary>
    private bool ActionCanColumnsMoveView(object objParam)
    {
        if (SubPanelType == SubPanelType.ViewLayout) return false;
        if (DocumentCurrent == null) return false;
        if (objParam == null) return true;

        return CmdActionColumnMoveView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Freeze and unfreeze use the same action type. The only difference between them is this
    /// view-layout guard, which unfreeze does not have; objParam is passed through unchanged.
    /// </summary>
    private void ActionColumnFreeze(object objParam)
    {
        if (SubPanelType == SubPanelType.ViewLayout) return;

        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnFreezeView(), objParam);
    }

    private bool ActionCanColumnFreeze(object objParam)
    {
        if (SubPanelType == SubPanelType.ViewLayout) return false;

        return CmdActionColumnFreezeView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionColumnsUnfreeze(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnFreezeView(), objParam);
    }

    /// <summary>
    /// Unlike ActionCanColumnFreeze, this check does not look at SubPanelType.
    /// </summary>
    private bool ActionCanColumnsUnfreeze(object objParam)
    {
        return CmdActionColumnFreezeView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionColumnsSort(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnSortView(), objParam);
    }

    private bool ActionCanColumnsSort(object objParam)
    {
        return CmdActionColumnSortView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Runs through StartCommandAction rather than ProcessCommandAction, as do the detect-type,
    /// delete-empty and row remove-empty or duplicate handlers here.
    /// </summary>
    private void ActionColumnsViewHideEmpty(object objParam)
    {
        DocumentCurrent?.StartCommandAction(new CmdActionColumnsViewHideEmpty(), objParam);
    }

    private bool ActionCanColumnsViewHideEmpty(object objParam)
    {
        return CmdActionColumnsViewHideEmpty.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionColumnsReset(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsResetView(), objParam);
    }

    private bool ActionCanColumnsReset(object objParam)
    {
        return CmdActionColumnsResetView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Opens the schema editor inline on this window. The parameters carry the current document,
    /// the table's columns, and ActionColumnsEditSave as the callback.
    /// </summary>
    private void ActionColumnsEditSchema(object objParam)
    {
        var source = DocumentCurrent;
        var importParameters =
            new SchemaEditParams(source, ActionColumnsEditSave)
            {
                ColumnsSource = source.DataDocument.DocumentTable.Columns
            };

        // The delegate sets Parameters on the newly created editor model before it is shown.
        ViewManager.ShowViewInline<WindowEditSchemaModel>(this, delegate(WindowEditSchemaModel re)
        {
            re.Parameters = importParameters;
        });
    }

    /// <summary>
    /// The edited column list is applied through CmdActionColumnsUpdate with a null parameter. The
    /// method returns true unconditionally, including when there is no current document.
    /// </summary>
    private bool ActionColumnsEditSave(List<ColumnSchemaEdit> columnCollection)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsUpdate
        {
            NewColumns = columnCollection
        }, null);
        return true;
    }

    /// <summary>
    /// Enablement is decided by CmdActionColumnsUpdate, the action the save callback runs, and not
    /// by the editor window itself.
    /// </summary>
    private bool ActionCanColumnsEditSchema(object objParam)
    {
        return CmdActionColumnsUpdate.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }
    
    /// <summary>
    /// The detect-type action is given the document's DocumentRegion as the region to inspect.
    /// </summary>
    private void ActionColumnsDetectType(object objParam)
    {
        var currentDocument = DocumentCurrent;

        currentDocument?.StartCommandAction<CmdActionColumnsDetectType>(new CmdActionColumnsDetectType
        {
            Region = currentDocument.DataDocument.DocumentRegion
        }, objParam);
    }

    private bool ActionCanColumnsDetectType(object objParam)
    {
        return CmdActionColumnsDetectType.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Writes the current view's column layout back as the document schema by converting the view's
    /// DataView into schema-edit columns.
    /// </summary>
    private void ActionColumnsUpdateSchema(object objParam)
    {
        var currentDocument = DocumentCurrent;
        var newColumns = DocumentCurrent?.ViewCurrent?.DocumentView?.DataView.ToSchemaEditColumns();

        // A null list, caused by a missing document, view or DataView anywhere in the chain, skips
        // the update.
        if (newColumns != null)
            currentDocument?.ProcessCommandAction(new CmdActionColumnsUpdate
            {
                NewColumns = newColumns
            }, null);
    }

    private bool ActionCanColumnsUpdateSchema(object objParam)
    {
        //synced columns
        var currentDocument = DocumentCurrent;
        // Walks the same DocumentCurrent, ViewCurrent, DocumentView, DataView chain as the execute
        // side, so both sides agree on when a view is available.
        var currentView = DocumentCurrent?.ViewCurrent?.DocumentView?.DataView;
        if (currentView == null) return false;
        // The command stays disabled unless the view columns report SourceDifferent.
        if (!currentView.ViewColumns.SourceDifferent) return false;

        return CmdActionColumnsUpdate.CanExecute(currentDocument?.ActionContext, objParam);
    }

    private void ActionColumnRename(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnRename(), objParam);
    }

    private bool ActionCanColumnRename(object objParam)
    {
        return CmdActionColumnRename.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Moves columns in the document, unlike ActionColumnsMoveView, and has no view-layout guard.
    /// </summary>
    private void ActionColumnsMove(object objParam)
    {
        if (DocumentCurrent == null) return;

        // A null parameter opens the ColumnMove block panel; any other value is handed to the move
        // action.
        if (objParam == null)
        {
            DocumentCurrent.BlockPanel = BlockPanelType.ColumnMove;
            return;
        }

        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnMove(), objParam);
    }

    /// <summary>
    /// Returns true for a null parameter whenever a document exists, matching the panel-opening
    /// path above.
    /// </summary>
    private bool ActionCanColumnsMove(object objParam)
    {
        if (DocumentCurrent == null) return false;
        if (objParam == null) return true;

        return CmdActionColumnMove.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionColumnsAdd(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsAdd(), objParam);
    }

    private bool ActionCanColumnsAdd(object objParam)
    {
        return CmdActionColumnsAdd.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionColumnsDuplicate(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsDuplicate(), objParam);
    }

    private bool ActionCanColumnsDuplicate(object objParam)
    {
        return CmdActionColumnsDuplicate.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionColumnsDelete(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionColumnsDelete(), objParam);
    }

    private bool ActionCanColumnsDelete(object objParam)
    {
        return CmdActionColumnsDelete.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Deleting empty columns is started rather than processed, in line with
    /// ActionColumnsViewHideEmpty.
    /// </summary>
    private void ActionColumnsDeleteEmpty(object objParam)
    {
        DocumentCurrent?.StartCommandAction(new CmdActionColumnsDeleteEmpty(), objParam);
    }

    private bool ActionCanColumnsDeleteEmpty(object objParam)
    {
        return CmdActionColumnsDeleteEmpty.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionRowAddConstruct(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowAddConstruct(), objParam);
    }

    private bool ActionCanRowAddConstruct(object objParam)
    {
        return CmdActionRowAddConstruct.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Ignores the command parameter and targets the construct view found among the document's
    /// views.
    /// </summary>
    private void ActionRowAddConstructFirst(object objParam)
    {
        var currentDocument = DocumentCurrent;
        
        // The as cast yields null when no ViewConstructModel is found, and that null is then
        // passed as the action parameter.
        var viewMain = currentDocument?.Views.Find(view => view is ViewConstructModel) as ViewConstructModel;
        
        currentDocument?.ProcessCommandAction(new CmdActionRowAddConstruct(), viewMain);
    }

    /// <summary>
    /// Uses the same lookup as the execute side, so enablement reflects the construct view and not
    /// the parameter from the UI.
    /// </summary>
    private bool ActionCanRowAddConstructFirst(object objParam)
    {
        var viewMain = DocumentCurrent?.Views.Find(view => view is ViewConstructModel) as ViewConstructModel;
        
        return CmdActionRowAddConstruct.CanExecute(DocumentCurrent?.ActionContext, viewMain);
    }

    /// <summary>
    /// Row removal has three variants: selected rows, empty rows and duplicate rows. The latter two
    /// are started with an explicit generic type argument.
    /// </summary>
    private void ActionRowRemove(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowRemoveView(), objParam);
    }

    private bool ActionCanRowRemove(object objParam)
    {
        return CmdActionRowRemoveView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionRowRemoveEmpty(object objParam)
    {
        DocumentCurrent?.StartCommandAction<CmdActionRowRemoveEmptyView>(new CmdActionRowRemoveEmptyView(), objParam);
    }

    private bool ActionCanRowRemoveEmpty(object objParam)
    {
        return CmdActionRowRemoveEmptyView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionRowRemoveDuplicate(object objParam)
    {
        DocumentCurrent?.StartCommandAction<CmdActionRowRemoveDuplicateView>(new CmdActionRowRemoveDuplicateView(),
            objParam);
    }

    private bool ActionCanRowRemoveDuplicate(object objParam)
    {
        return CmdActionRowRemoveDuplicateView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Removes every row through its own action type, separate from the selection-based remove.
    /// </summary>
    private void ActionRowRemoveAll(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowRemoveAllView(), objParam);
    }

    private bool ActionCanRowRemoveAll(object objParam)
    {
        return CmdActionRowRemoveAllView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Freezing and unfreezing rows share CmdActionRowFreezeView and differ only in the handler
    /// names; objParam is passed through unchanged.
    /// </summary>
    private void ActionRowFreeze(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowFreezeView(), objParam);
    }

    private bool ActionCanRowFreeze(object objParam)
    {
        return CmdActionRowFreezeView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    private void ActionRowsUnfreeze(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowFreezeView(), objParam);
    }

    private bool ActionCanRowsUnfreeze(object objParam)
    {
        return CmdActionRowFreezeView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// A null parameter opens the RowMove block panel instead of moving rows, matching the
    /// column-move handlers.
    /// </summary>
    private void ActionRowsMove(object objParam)
    {
        if (DocumentCurrent == null) return;

        if (objParam == null)
        {
            DocumentCurrent.BlockPanel = BlockPanelType.RowMove;
            return;
        }

        DocumentCurrent?.ProcessCommandAction(new CmdActionRowMoveView(), objParam);
    }

    /// <summary>
    /// Enabled for a null parameter whenever a document exists; otherwise the move action decides.
    /// </summary>
    private bool ActionCanRowsMove(object objParam)
    {
        if (DocumentCurrent == null) return false;
        if (objParam == null) return true;

        return CmdActionRowMoveView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Sorting rows follows the plain forward-and-check pattern, with objParam passed to the action
    /// unchanged.
    /// </summary>
    private void ActionRowsSort(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionRowSortView(), objParam);
    }

    private bool ActionCanRowsSort(object objParam)
    {
        return CmdActionRowSortView.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }
}
