using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.Engine.Navigation.Interface;
using DataApp.Shared.Engine.Navigation.Macro;
using DataApp.Shared.WPFGUI.ViewWindow;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText.Params;
using DataEdit.Engine;
using DataEdit.Engine.Actions;
using DataEdit.Engine.Actions.Constant;
using DataEdit.Engine.Actions.Constant.Execution;
using ActivationArea = DataEdit.Engine.Actions.Constant.Execution.ActivationArea;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentViewRecord;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.ActionView;
using DataEdit.WPFGUI.ActionView.Document;
using DataEdit.WPFGUI.ActionView.GridView;
using DataEdit.WPFGUI.ActionView.Navigation;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Navigator;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Options;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Params;
using Microsoft.Win32;
using WelmeLio.ApplicationCore.WPF;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Interface.DragDrop;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;

namespace DataEdit.WPFGUI.ViewWindow.Main;

/// <summary>
/// View model for WindowMain, providing UI state management and command binding.
/// </summary>
public abstract partial class WindowMainBaseModel : BaseWindowViewModel, IPageContainer
{
    /// <summary>
    /// Command for importing text data into the document, with support for joining or overwriting existing data.
    /// </summary>
    /// <param name="importSource">The source of the import data, if null it will prompt the user to select a source.</param>
    /// <param name="joinSource">Whether to join the imported data with existing data, or overwrite it.</param>
    private void _ActionImport(WindowImportTextModel.ImportSource? importSource, bool joinSource)
    {
        // DocumentCurrent is dereferenced without a null check, so this handler relies on being
        // invoked only while a document is active.
        var documentPageContext = DocumentCurrent;

        // The configuration is cloned so that edits made inside the import dialog do not change
        // the document's own configuration when the import is cancelled.
        var importParameters = new ImportTextParams()
        {
            CultureCode = documentPageContext.DataDocument.DocumentRegion.Name,
            TargetColumns = documentPageContext.DataDocument.DocumentTable.Columns,
            Configuration = documentPageContext.DataDocument.Configuration.Clone() as IConfiguration,
            ClipboardConfiguration = DataProfileHelper.FindClipboardDefault(ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles).ToConfiguration(true).ApplySettings(AppFacilities.AppSettings, false),
            ClipboardOptions = SettingsHelper.FetchExchangeOptionsClipboard(AppFacilities.UserSettings),
            ImportSource = importSource,
            JoinSource = joinSource
        };

        // ShowViewInline returns a nullable bool, so only an explicit true (the user confirmed the
        // dialog) continues; false or null (cancelled or closed) leaves the document untouched.
        if (ViewManager.ShowViewInline<WindowImportTextModel>(this, re=>
        {
            // The dialog edits this same parameters object in place, so the mappings, key mappings
            // and match options read after it returns are the user's final choices rather than the
            // defaults set above.
            re.Parameters = importParameters;
        }) == true)
        {
            // A join merges rows by key through a command action that runs on the page; otherwise
            // the imported data is brought in directly through Document_Import with column
            // mappings only.
            if (joinSource)
            {
                // The nullable dialog options default to false when the user left them unset, so a
                // join is case sensitive, keeps symbols and does not overwrite unless those
                // options were chosen.
                var cmdImportJoin = new CmdActionImportJoin()
                {
                    Source = importParameters.CreateAdaptor(),
                    SourceMappings = importParameters.MakeSourceToDestMappings(),
                    KeyMappings = importParameters.MakeKeyMapping(),
                    MatchCase = importParameters.MatchCase ?? false,
                    IgnoreSymbols = importParameters.IgnoreSymbols ?? false,
                    OverWrite = importParameters.OverWrite ?? false
                };

                documentPageContext.StartCommandAction(cmdImportJoin);
            }
            else
            {
                documentPageContext.Document_Import(importParameters.CreateAdaptor(), importParameters.MakeSourceToDestMappings());
            }
        }
    }
    
    /// <summary>
    /// Reloads the current document from its source, with confirmation if there are unsaved changes.
    /// </summary>
    private void ActionDocumentReload(object objParams)
    {
        var currentDocument = DocumentCurrent;
        var proceed = true;

        // With no active document there is nothing to reload, so the confirmation is skipped as
        // well.
        if (currentDocument == null) return;

        // The prompt is shown only for a changed document; an unchanged one reloads straight away
        // because nothing can be lost.
        if (currentDocument.Document_HasChanged())
        {
            // ShowCancel is false, so the user only chooses between proceeding and not proceeding,
            // and Proceed alone decides the outcome.
            var message = new MsgActionConfirmSingle()
            {
                IconType = WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant.MessageIconType.Information,
                Name = "Confirm Reload",
                Message = "The current document has been changed, all changes will be lost.\n\nAre you sure you want to Reload?",
                ShowCancel = false
            };

            // SendOne is used here as a synchronous confirmation: the handler sets Proceed on the
            // message before the call returns, so it is read right after sending.
            ApplicationInstance.Current.Mediator.SendOne(this, message);
            proceed = message.Proceed;
        }

        if (proceed)
        {
            currentDocument.Document_Reload();
        }
    }
    /// <summary>
    /// Determines whether the current document can be reloaded. Requires the document to have a file source (proper path).
    /// </summary>
    private bool CanDocumentReload(object objParams)
    {
        var currentDocument = DocumentCurrent;
        if (currentDocument == null) return false;
        if (currentDocument.IsProcessing) return false;
        // Reload is only offered when the document's source can be saved back, which also means
        // there is a source to read from; while the page is processing, reload stays disabled so
        // it cannot run over a command in progress.
        return currentDocument.DataDocument.SourceCanAutoSave();
    }
    /// <summary>
    /// Refreshes the current document changing document regions and tables. Requires the document to have a file source (proper path).
    /// </summary>
    private void ActionDocumentRefresh(object objParams)
    {
        var currentDocument = DocumentCurrent;
        var proceed = true;

        if (currentDocument == null) return;

        // Same confirmation pattern as reload, but the wording says changes might be lost, since
        // refresh re-reads regions and tables rather than discarding the whole document.
        if (currentDocument.Document_HasChanged())
        {
            var message = new MsgActionConfirmSingle()
            {
                IconType = WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant.MessageIconType.Information,
                Name = "Confirm Refresh",
                Message = "The current document has been changed, any changes might be lost.\n\nAre you sure you want to Refresh?",
                ShowCancel = false
            };

            ApplicationInstance.Current.Mediator.SendOne(this, message);
            proceed = message.Proceed;
        }

        if (proceed)
        {
            currentDocument.Document_Refresh();
        }
    }
    /// <summary>
    /// Determines whether the current document can be refreshed. Requires the document to have a file source (proper path).
    /// </summary>
    private bool CanDocumentRefresh(object objParams)
    {
        var currentDocument = DocumentCurrent;
        if (currentDocument == null) return false;
        if (currentDocument.IsProcessing) return false;
        // Uses the same rule as CanDocumentReload: there must be no running process and the source
        // must support saving.
        return currentDocument.DataDocument.SourceCanAutoSave();
    }


    /// <summary>
    /// Toggles the lock state of the current document, preventing or allowing modifications.
    /// </summary>
    private void ActionDocumentLock(object objParams)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionDocumentLock(), objParams);
    }
    /// <summary>
    /// Determines whether the document lock action can be executed based on the current document state.
    /// </summary>
    private bool CanDocumentLock(object objParams) => CmdActionDocumentLock.CanExecute(DocumentCurrent?.ActionContext, objParams);
    /// <summary>
    /// Copies the specified part of the document path (directory, name, file name) to the clipboard. Accepts a parameter indicating which part to copy.
    /// </summary>
    private void ActionDocumentCopyPath(object objParams)
    {
        // With no parameter the part defaults to Full, the file's whole path.
        var pathContext = objParams.GetParameter(DataEdit.Engine.Document.Constant.PathPart.Full);
        var dataDocument = DocumentCurrent?.DataDocument;
        // Comparing with true treats a missing document, or a null result from the conditional
        // access, as false.
        if (dataDocument?.SourceCanAutoSave() == true)
        {
            switch (pathContext)
            {
                case DataEdit.Engine.Document.Constant.PathPart.Name:
                    WelmeLio.ApplicationCore.WPF.Helper.ClipboardHelper.SetText(dataDocument.Name);
                    break;
                case DataEdit.Engine.Document.Constant.PathPart.Path:
                    WelmeLio.ApplicationCore.WPF.Helper.ClipboardHelper.SetText(dataDocument.FileLocation);
                    break;
                case DataEdit.Engine.Document.Constant.PathPart.Full:
                    WelmeLio.ApplicationCore.WPF.Helper.ClipboardHelper.SetText(dataDocument.FileName);
                    break;

            }
        }
    }
    /// <summary>
    /// Determines whether the document path copy action can be executed based on the current document state.
    /// </summary>
    private bool CanDocumentCopyPath(object objParams)
    {
        var dataDocument = DocumentCurrent?.DataDocument;
        return dataDocument?.SourceCanAutoSave() == true;
    }

    /// <summary>
    /// Closes the current document, with confirmation if there are unsaved changes. Can close a specific page passed as a parameter.
    /// </summary>
    private void ActionDocumentClose(object objParams)
    {
        // A null parameter means the active page; a non-document page whose ShowClose flag is
        // set is removed directly, without the document confirmation.
        var pageContext = objParams == null ? DocumentCurrent : objParams as IPageData;
        if (pageContext == null && (objParams ?? PageCurrent) is IPage toolPage && toolPage.ShowClose)
        {
            _documentPages.Remove(toolPage);
            return;
        }

        // The page is removed from the list only after the user confirms and Document_Close has
        // been called, so a cancelled confirmation leaves both the page and the list unchanged.
        if (pageContext != null && Document_ConfirmClose(pageContext))
        {
            pageContext.Document_Close();
            _documentPages.Remove(pageContext);
        }
    }
    /// <summary>
    /// Determines whether the document close action can be executed based on the current page state and parameters.
    /// </summary>
    private bool CanDocumentClose(object objParams)
    {
        // The close check works on IPage rather than IPageData, so non-document pages such as tool
        // pages can be closed when their ShowClose flag allows it.
        var page = objParams == null ? PageCurrent : objParams as IPage;
        if (page == null) return false;
        if (page is IPageData document)
        {
            // A document page may not be closed while it is processing, whatever its ShowClose
            // flag says.
            return document.IsProcessing == false;
        }
        else
        {
            return page.ShowClose;
        }

    }

    /// <summary>
    /// Closes open documents. Can close all documents, all but a given document, or only those without unsaved changes.
    /// </summary>
    private void ActionDocumentCloseAll(object objParams)
    {
        // The mode string is only consulted when no page is passed; the value "saved" limits
        // closing to unchanged documents, and any other value closes all of them.
        var mode = objParams.GetParameter(string.Empty);
        // Passing a page means "close all but this one", and that takes priority over the mode
        // string.
        IPageDocument? pageContext = objParams as IPageDocument;
        List<IPageDocument> pagesToClose;
        if (pageContext != null)
        {
            // The list is copied with ToList before the loop below, because the loop removes pages
            // from _documentPages and would otherwise change a collection while it is being
            // enumerated.
            pagesToClose = _documentPages.OfType<IPageDocument>().Where(page => page != pageContext).ToList();
        }
        else if (mode == "saved")
        {
            pagesToClose = _documentPages.OfType<IPageDocument>().Where(page => page.Document_HasChanged() == false).ToList();
        }
        else
        {
            pagesToClose = _documentPages.OfType<IPageDocument>().ToList();
        }
        // One confirmation covers the whole batch; if it is declined, nothing is closed.
        if (Document_ConfirmCloseAll(pagesToClose, false))
        {
            // The foreach casts each IPageDocument to IPageData, so every page in the list must
            // also implement IPageData, or the cast throws partway through and leaves some pages
            // closed.
            foreach (IPageData page in pagesToClose)
            {
                page.Document_Close();
                _documentPages.Remove(page);
            }


        }
    }
    /// <summary>
    /// Determines whether the document close all action can be executed based on the current page state and parameters.
    /// </summary>
    private bool CanDocumentCloseAll(object objParams)
    {
        var pageContext = objParams as IPageData;
        // When a page is excluded, one fewer page needs to qualify. For example, with 4 pages and
        // one passed in, the other 3 must all be idle and closable.
        var total = pageContext != null ? _documentPages.Count - 1 : _documentPages.Count;
        // Close-all is enabled only when every page in scope is closable and idle; a single busy
        // or pinned page disables the whole command, not just that page.
        return _documentPages.OfType<IPageData>().Where(page => page != pageContext).Count(page => page.IsProcessing == false && page.ShowClose) == total;


    }

    /// <summary>
    /// Saves the currently active document.
    /// </summary>
    private void ActionDocumentSave(object objParams)
    {
        var pageContext = DocumentCurrent;
        pageContext?.Document_Save();
    }
    /// <summary>
    /// Determines whether the document save action can be executed based on the current page state.
    /// Requires the document to be dirty (not saved).
    /// </summary>
    private bool CanDocumentSave(object objParams)
    {
        var pageContext = DocumentCurrent;
        if (pageContext == null) return false;
        if (pageContext.IsProcessing) return false;
        return pageContext.Document_CanSave();
    }
    /// <summary>
    /// Prompts for a file location to save a copy of the current document.
    /// </summary>
    private void ActionDocumentSaveAs(object objParams)
    {
        var pageContext = DocumentCurrent;
        pageContext?.Document_SaveAs();
    }
    /// <summary>
    /// Determines whether the document save as action can be executed based on the current page state.
    /// </summary>
    private bool CanDocumentSaveAs(object objParams)
    {
        var pageContext = DocumentCurrent;
        if (pageContext == null) return false;
        if (pageContext.IsProcessing) return false;
        return pageContext.Document_CanSaveAs();
    }


    /// <summary>
    /// Saves the layout of the current view of the active document, with a dialog to specify the application scope for saving.
    /// </summary>
    private void ActionDocumentSaveViewAs(object objParams)
    {
        var pageContext = DocumentCurrent;
        pageContext?.Document_SaveViewAs();
    }
    /// <summary>
    /// Determines whether the document save view as action can be executed based on the current page state.
    /// Requires the document to have unsaved view changes.
    /// </summary>
    private bool CanDocumentSaveViewAs(object objParams)
    {
        var pageContext = DocumentCurrent;
        if (pageContext == null) return false;
        if (pageContext.IsProcessing) return false;
        return pageContext.Document_CanSaveViewAs();

    }
    /// <summary>
    /// Saves all open documents that are dirty (not saved).
    /// Stops at the first document that fails to save.
    /// </summary>
    private void ActionDocumentSaveAll(object objParams)
    {
        // The dirty pages are copied to a list first, because saving clears their dirty state and
        // could change what Document_DirtyPages would return during the loop.
        var dirtyPages = Document_DirtyPages().ToList();
        if (dirtyPages.Count > 0)
        {
            foreach (var objPage in dirtyPages)
            {
                // A failed or cancelled save stops the loop, so later documents are not saved;
                // documents already saved stay saved.
                if (objPage.Document_Save() == false) return;
            }
        }
    }
    /// <summary>
    /// Determines whether the document save all action can be executed based on the dirty state of the open documents.
    /// </summary>
    private bool CanDocumentSaveAll(object objParams)
    {
        // Only the boolean result is needed here; both out values that describe the dirty pages
        // are discarded.
        return Document_DirtyProfile(out _, out _);
    }

    /// <summary>
    /// Prints the currently active document.
    /// </summary>
    private void ActionDocumentPrint(object objParams)
    {
        var pageContext = DocumentCurrent;
        pageContext?.Document_Print();
    }
    /// <summary>
    /// Determines whether the document print action can be executed based on the current page state.
    /// </summary>
    private bool CanDocumentPrint(object objParams)
    {
        if (DocumentCurrent != null) return true;
        return false;
    }
    /// <summary>
    /// Invokes a URL path from standard protocols such as http:// and file://
    /// </summary>
    private void ActionNavigatePath(object objParam)
    {
        // The current document is told about the navigation before the path is opened; with no
        // active document only the path is shown.
        DocumentCurrent?.OnNavigation(objParam as string);
        NavigatorMacros.ShowPath(_navigatorApp, objParam as string);
    }
    /// <summary>
    /// Determines whether the navigate path action can be executed based on the parameter.
    /// The parameter must be a valid URL or file path.
    /// </summary>
    private bool CanNavigatePath(object objParam)
    {
        // A parameter that is not a string becomes null, so whether the command is enabled depends
        // only on how CanShowPath treats null.
        return NavigatorMacros.CanShowPath(_navigatorApp, objParam as string);
    }
    /// <summary>
    /// Activate the QuickFind UI to be displayed
    /// </summary>
    private void ActionDocumentFindShow(object objParam)
    {
        DocumentQuickFind.IsOpen = true;
    }
    /// <summary>
    /// Always returns true as the quick find can always be opened
    /// </summary>
    private bool CanDocumentFindShow(object objParam)
    {
        return true;
    }
    /// <summary>
    /// Activate the QuickExecute UI to be displayed
    /// </summary>
    private void ActionExecuteShow(object objParam)
    {
        CommandQuickExecute.IsOpen = true;
    }
    /// <summary>
    /// Always returns true as the quick execute can always be opened
    /// </summary>
    private bool CanExecuteShow(object objParam)
    {
        return true;
    }
    /// <summary>
    /// Jumps the input cursor to the specified sub panel
    /// </summary>
    private void ActionActivateArea(object objParam)
    {
        // ActivationArea.None is the default when no parameter is given, and in that case nothing
        // happens.
        var type = objParam.GetParameter(ActivationArea.None);

        if (type != ActivationArea.None)
        {
            DocumentCurrent?.ProcessCommandAction(new CmdActionFocusArea(), type);
        }

    }
    /// <summary>
    /// Determines whether the focus area action can be executed based on the parameter.
    /// </summary>
    private bool CanActivateArea(object objParam)
    {
        return CmdActionFocusArea.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }
    /// <summary>
    /// Jumps to a different document (tab) based on the parameter.
    /// </summary>
    private void ActionNavigateDocument(object objParam)
    {
        // The parameter is a relative step between document tabs, for example -1 for the previous
        // tab and +1 for the next; zero means no move.
        var change = objParam.GetParameter(0);
        // Range checking is left to MoveToPage; PageIndex + change may fall outside the valid page
        // indexes.
        if (change != 0) MoveToPage(PageIndex + change);
    }
    /// <summary>
    /// Determines whether the navigate document action can be executed based on the parameter and the number of open documents.
    /// </summary>
    private bool CanNavigateDocument(object objParam)
    {
        int change = objParam.GetParameter(0);
        // Switching tabs needs at least two open documents and a non-zero step.
        return (change != 0 && _documentPages.Count > 1);
    }
    /// <summary>
    /// Updates the active view of the current document based on the parameter.
    /// </summary>
    private void ActionNavigateView(object objParam)
    {
        // A zero step selects the first view. A non-zero step moves relative to the current view,
        // for example from view 2 with -1 to view 1.
        var change = objParam.GetParameter(0);
        var pageContext = DocumentCurrent;
        if (pageContext == null) return;
        // After resetting to 0, adding a change of 0 leaves the index at 0, so both branches end
        // consistently.
        if (change == 0)
        {
            pageContext.ViewIndex = 0;
        }
        pageContext.ViewIndex += change;

    }
    /// <summary>
    /// Determines whether the navigate view action can be executed based on the parameter and the current document state.
    /// </summary>
    private bool CanNavigateView(object objParam)
    {
        var change = objParam.GetParameter(0);

        var pageContext = DocumentCurrent;
        if (pageContext == null) return false;
        // A backward step needs a view before the current one, and a forward step needs a view
        // after it. The step size is not checked, so a step of +2 from the second-to-last view
        // still passes.
        if (change < 0)
        {
            return (pageContext.ViewIndex > 0);
        }
        if (change > 0)
        {
            return (pageContext.ViewIndex < pageContext.Views.Count - 1);
        }
        // For a zero step, the command is enabled only when it would actually change the view,
        // that is when the first view is not already active.
        return (pageContext.ViewIndex != 0);
    }
    /// <summary>
    /// Opens the ViewLayout sub panel (for setting column widths).
    /// </summary>
    private void ActionNavigateGotoColumnWidth(object objParam)
    {
        if (DocumentCurrent == null) return;
        // Column widths are edited in the ViewLayout sub panel itself, so no goto area is
        // activated, unlike the row and column commands below.
        SubPanelType = SubPanelType.ViewLayout;
    }
    /// <summary>
    /// determines whether the action to navigate to the column width section can be executed, which is always true as long as there is an active document.
    /// </summary>
    private bool CanNavigateGotoColumnWidth(object objParam)
    {
        if (DocumentCurrent == null) return false;
        return true;
    }
    /// <summary>
    /// Opens the ViewLayout sub panel and activates its goto area.
    /// </summary>
    private void ActionNavigateGotoRow(object objParam)
    {
        if (DocumentCurrent == null) return;
        SubPanelType = SubPanelType.ViewLayout;
        // The panel type is set first so that the ViewLayout panel exists before its goto area is
        // activated.
        ViewLayout_ActivateGoto();
    }
    /// <summary>
    /// Determines whether the action to navigate to a row can be executed, which is always true as long as there is an active document.
    /// </summary>
    private bool CanNavigateGotoRow(object objParam)
    {
        if (DocumentCurrent == null) return false;
        return true;
    }
    /// <summary>
    /// Opens the ViewLayout sub panel and activates its goto area.
    /// </summary>
    private void ActionNavigateGotoColumn(object objParam)
    {
        if (DocumentCurrent == null) return;
        SubPanelType = SubPanelType.ViewLayout;
        // Row and column navigation share the same goto area; the target kind is chosen inside
        // that panel, not here.
        ViewLayout_ActivateGoto();
    }
    /// <summary>
    /// Determines whether the action to navigate to a column can be executed, which is always true as long as there is an active document.
    /// </summary>
    private bool CanNavigateGotoColumn(object objParam)
    {
        if (DocumentCurrent == null) return false;
        return true;
    }

    /// <summary>
    /// Shows the quick filter data view for the current document.
    /// </summary>
    private void ActionViewShowQuickFilter(object objParam)
    {
        // DocumentCurrent is null when no document is open; the conditional access then makes this
        // a no-op, which matches the matching CanExecute check.
        DocumentCurrent?.ShowDataView(DataViewType.QuickFilter);
    }
    /// <summary>
    /// Determines whether the action to show quick filter can be executed based on the current document state.
    /// </summary>
    private bool CanViewShowQuickFilter(object objParam)
    {
        var pageContext = DocumentCurrent;
        return pageContext != null && pageContext.CanShowDataView(DataViewType.QuickFilter);

    }

    /// <summary>
    /// Show the filter view window for the current document.
    /// </summary>
    private void ActionViewShowFilter(object objParam)
    {
        // The filter view opens through its own method, unlike the other views that go through
        // ShowDataView; its availability is still checked as DataViewType.Filter.
        DocumentCurrent?.ShowFilterView();
    }
    /// <summary>
    /// Determines whether the action to show the filter view can be executed based on the current document state and whether the filter view is a valid option for the current context.
    /// </summary>
    private bool CanViewShowFilter(object objParam)
    {
        var pageContext = DocumentCurrent;
        return pageContext != null && pageContext.CanShowDataView(DataViewType.Filter);

    }

    /// <summary>
    /// Shows a data view (not all data lines) which shows duplicate rows within the current view.
    /// </summary>
    private void ActionViewShowDuplicateRows(object objParam)
    {
        DocumentCurrent?.ShowDataView(DataViewType.DuplicateRows);
    }




    /// <summary>
    /// Determines whether the action to show duplicate rows can be executed based on the current document state and whether the data view option is valid for the current context.
    /// </summary>
    private bool CanViewShowDuplicateRows(object objParam)
    {
        var pageContext = DocumentCurrent;
        return pageContext != null && pageContext.CanShowDataView(DataViewType.DuplicateRows);

    }
    /// <summary>
    /// Show or create the construct view for the current document.
    /// </summary>
    private void ActionViewShowConstruct(object objParam)
    {
        DocumentCurrent?.ShowDataView(DataViewType.Construct);
    }
    /// <summary>
    /// Determines whether the action to show construct view can be executed based on the current document state and whether the construct view option is valid for the current context.
    /// </summary>
    private bool CanViewShowConstruct(object objParam)
    {
        var pageContext = DocumentCurrent;
        return pageContext != null && pageContext.CanShowDataView(DataViewType.Construct);
    }
    /// <summary>
    /// Duplicates the currently active data view.
    /// </summary>
    private void ActionViewDuplicateCurrent(object objParam)
    {
        var pageContext = DocumentCurrent;
        // Whether the active view can be copied is decided by CanCopyDataView, which the command
        // checks before this runs.
        pageContext?.CopyDataView();
    }
    /// <summary>
    /// Determines whether the action to duplicate the current view can be executed based on the current document state and whether the active view can be duplicated.
    /// </summary>
    private bool CanViewDuplicateCurrent(object objParam)
    {
        var pageContext = DocumentCurrent;
        return pageContext != null && pageContext.CanCopyDataView();
    }

    /// <summary>
    /// Closes the notice shown in the message bar.
    /// </summary>
    private void ActionMessageBarClose(object objParam)
    {
        MessageBar?.CloseMessageBar();
    }
    private bool CanMessageBarClose(object objParam)
    {
        return MessageBar?.HaveMessage == true;
    }
    /// <summary>
    /// Closes the currently active data view, if it is not the main data view.
    /// </summary>
    private void ActionViewCloseCurrent(object objParam)
    {
        // A view page can be passed to close that specific view; otherwise the active view of the
        // current document is closed.
        var viewPageContext = objParam as IPageView;
        var pageContext = DocumentCurrent;
        if (pageContext == null) return;
        int index;
        if (viewPageContext != null)
        {
            // IndexOf returns -1 when the view does not belong to the current document, which the
            // index check below rejects.
            index = pageContext.Views.IndexOf(viewPageContext.ViewCurrent);
        }
        else
        {
            index = pageContext.ViewIndex;
        }
        // Index 0 is the main data view and is never closed here; only views after it can be
        // closed.
        if (index > 0)
        {
            pageContext.CloseDataView(index);
        }
    }
    /// <summary>
    /// Determines whether the action to close the current view can be executed based on the current document state and whether the active view can be closed.
    /// </summary>
    private bool CanViewCloseCurrent(object objParam)
    {
        var viewPageContext = objParam as IPageView;
        var pageContext = DocumentCurrent;
        if (pageContext == null) return false;
        int index;
        if (viewPageContext != null)
        {
            index = pageContext.Views.IndexOf(viewPageContext.ViewCurrent);
        }
        else
        {
            index = pageContext.ViewIndex;
        }
        // This uses the same index rule as ActionViewCloseCurrent so that the command is disabled
        // in exactly the cases where the action would do nothing.
        return index > 0;
    }
    /// <summary>
    /// Adds a filter to the current view to include only the selected value in the filter column
    /// </summary>
    private void ActionViewShowFilterAddInclusive(object objParam)
    {
        // The same command class is used for inclusive and exclusive filters; only the Inclusive
        // flag differs, and the selected cell comes from the parameter.
        DocumentCurrent?.ProcessCommandAction(new CmdActionFilterMake() { Inclusive = true }, objParam);
    }

    /// <summary>
    /// Determines whether the action to add an inclusive filter can be executed based on the current document state and the selected cell value.
    /// </summary>
    private bool CanViewShowFilterAddInclusive(object objParam)
    {
        return CmdActionFilterMake.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }
    /// <summary>
    /// Adds a filter to the current view to exclude only the selected value in the filter column
    /// </summary>
    private void ActionViewShowFilterAddExclusive(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionFilterMake() { Inclusive = false }, objParam);

    }
    /// <summary>
    /// Determines whether the action to add an exclusive filter can be executed based on the current document state and the selected cell value.
    /// </summary>
    private bool CanViewShowFilterAddExclusive(object objParam)
    {
        return CmdActionFilterMake.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }

    /// <summary>
    /// Appends selected cell in the current grid to the end of the search box in order.
    /// </summary>
    private void ActionViewShowConstructFromSearch(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionConstructSendSearch(), objParam);
    }
    /// <summary>
    /// Determines whether the action to show construct from search can be executed based on the current document state and the selected cell value.
    /// </summary>
    private bool CanViewShowConstructFromSearch(object objParam)
    {
        return CmdActionConstructSendSearch.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }


    /// <summary>
    /// Loads a view set (a collection of view layouts) from disk and applies it to the current document.
    /// </summary>
    private void ActionViewSetLoad(object objParam)
    {
        DocumentCurrent?.ViewSet_Load();
    }
    /// <summary>
    /// Determines whether the action to load a view set can be executed based on the current document state, which is always true if there is an active document.
    /// </summary>
    private bool CanViewSetLoad(object objParam)
    {
        if (DocumentCurrent == null) return false;
        return true;
    }
    /// <summary>
    /// Saves the current view set (a collection of view layouts) to disk.
    /// </summary>
    private void ActionViewSetSave(object objParam)
    {
        DocumentCurrent?.ViewSet_Save();
    }
    /// <summary>
    /// Determines whether the action to save the current view set can be executed based on the current document state.
    /// </summary>
    private bool CanViewSetSave(object objParam)
    {
        var pageContext = DocumentCurrent;
        if (pageContext == null) return false;
        return pageContext.ViewSet_CanSave();
    }
    /// <summary>
    /// Copies the current view layout to the in-memory clipboard, with optional parameter to specify which components of the layout to copy.
    /// </summary>
    private void ActionViewLayoutCopy(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionLayoutCopy(), objParam);
    }
    /// <summary>
    /// Determines whether the action to copy the current view layout can be executed based on the current document state.
    /// </summary>
    private bool CanViewLayoutCopy(object objParam)
    {
        return CmdActionLayoutCopy.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }
    /// <summary>
    /// Pastes the view layout from the in-memory clipboard to the current view, with optional parameter to specify which components of the layout to apply.
    /// </summary>
    private void ActionViewLayoutPaste(object objParam)
    {
        DocumentCurrent?.ProcessCommandAction(new CmdActionLayoutPaste(), objParam);
    }
    /// <summary>
    /// Determines whether the action to paste a view layout can be executed based on the current document state.
    /// </summary>
    private bool CanViewLayoutPaste(object objParam)
    {
        return CmdActionLayoutPaste.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }
    /// <summary>
    /// Pastes the view layout from the in-memory clipboard to the specified view range based on the parameter.
    /// </summary>
    private void ActionViewLayoutPasteAll(object objParam)
    {
        // This is the same paste command as ActionViewLayoutPaste; the parameter alone decides how
        // many views receive the layout.
        DocumentCurrent?.ProcessCommandAction(new CmdActionLayoutPaste(), objParam);
    }
    /// <summary>
    /// Determines whether the action to paste a view layout to a range of views can be executed based on the current document state.
    /// </summary>
    private bool CanViewLayoutPasteAll(object objParam)
    {
        return CmdActionLayoutPaste.CanExecute(DocumentCurrent?.ActionContext, objParam);
    }
    /// <summary>
    /// Opens a new layout in the ViewLayout window for editing, to be applied either globally or locally to the current view.
    /// </summary>
    private void ActionViewLayoutNew(object objParam)
    {
        var page = DocumentCurrent;
        // ActionViewLayoutApply is passed as the callback that applies the edited layout. Nothing
        // is applied when the dialog closes; applying happens only when the window invokes the
        // callback.
        var importParameters = new EditViewLayoutParams(page, ActionViewLayoutApply)
        {
            Layout = new DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.ViewLayoutRecord()
        };

        ViewManager.ShowViewInline<WindowEditViewLayoutModel>(this, re =>
        {
            re.Parameters = importParameters;
        });
    }
    /// <summary>
    /// The window is enabled as soon as a document is open, because the new layout is edited before
    /// anything is applied.
    /// </summary>
    private bool CanViewLayoutNew(object objParam)
    {
        return DocumentCurrent != null;
    }
    /// <summary>
    /// Opens the layout of the current view in the ViewLayout window for editing, to be applied either globally or locally to the current view.
    /// </summary>
    private void ActionViewLayoutOpenCurrent(object objParam)
    {
        var page = DocumentCurrent;
        var importParameters = new EditViewLayoutParams(page, ActionViewLayoutApply)
        {
            Layout = page.ViewCurrent.GetLayout()
        };

        ViewManager.ShowViewInline<WindowEditViewLayoutModel>(this, re =>
        {
            re.Parameters = importParameters;
        });
    }
    private bool CanViewLayoutOpenCurrent(object objParam)
    {
        return DocumentCurrent != null;
    }
    /// <summary>
    /// Opens the layout from the clipboard in the ViewLayout window for editing, to be applied either globally or locally to the current view.
    /// </summary>
    private void ActionViewLayoutOpenClipboard(object objParam)
    {
        var page = DocumentCurrent;
        // A null result means the clipboard holds no readable layout, and then no window is
        // opened.
        var layout = ViewLayoutRecordExtensions.FromClipboard();
        if (layout != null)
        {
            var importParameters = new EditViewLayoutParams(page, ActionViewLayoutApply)
            {
                Layout = layout
            };

            ViewManager.ShowViewInline<WindowEditViewLayoutModel>(this, re =>
            {
                re.Parameters = importParameters;
            });
        }
    }
    private bool CanViewLayoutOpenClipboard(object objParam)
    {
        // Clipboard contents are checked before enabling the command, but the layout is parsed
        // again when the action runs and may still come back null.
        return DocumentCurrent != null && ViewLayoutRecordExtensions.HaveClipboardData();
    }

    /// <summary>
    /// Opens the given layout in the ViewLayout window from disk for editing, to be applied either globally or locally to the current view.
    /// </summary>
    private void ActionViewLayoutOpenFile(object objParam)
    {
        var page = DocumentCurrent;
        // A null layout means the user cancelled the load or no layout could be read, and in that
        // case the editor is not opened.
        var layout = ViewLayout_Load();
        if (layout != null)
        {
            var importParameters = new EditViewLayoutParams(page, ActionViewLayoutApply)
            {
                Layout = layout
            };

            ViewManager.ShowViewInline<WindowEditViewLayoutModel>(this, re =>
            {
                re.Parameters = importParameters;
            });
        }
    }
    private bool CanViewLayoutOpenFile(object objParam)
    {
        return DocumentCurrent != null;
    }

 
}
