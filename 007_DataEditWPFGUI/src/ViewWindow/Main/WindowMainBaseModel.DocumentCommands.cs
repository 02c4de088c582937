/*
 * Exposes the main window's commands as lazily created RelayCommand properties and implements the
 * document-level actions behind some of them: opening a folder or file, creating documents from
 * the clipboard, an import dialog or the current view, moving a document to another window,
 * reopening recent items, and importing into the current document. Each command property pairs an
 * Action method with a Can method, and the Can method's answer decides whether the bound control
 * is enabled. Actions that need user input send a dialog message through the application mediator
 * and continue only when it was handled and confirmed. Document creation and opening are handed to
 * _dataEditWindowManager, while the Can checks read the shared DocumentCurrent, DocumentCount and
 * clipboard state.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText.Params;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Options;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    public abstract partial class WindowMainBaseModel : BaseWindowViewModel, IPageContainer
    {
        #region COMMANDS: Properties

        /// <summary>
        /// On the first get the null-coalescing assignment stores the new RelayCommand in its
        /// backing field, so later gets return the same instance and bindings keep one command
        /// object with a stable CanExecute source.
        /// </summary>
        public ICommand CommandDocumentLock
        {
            // The second constructor argument is the predicate that enables or disables the
            // command; the matching Can method receives the same command parameter as the Action
            // method.
            get { return _cmdDocumentLock ?? (_cmdDocumentLock = new RelayCommand(ActionDocumentLock, CanDocumentLock)); }
        }

        public ICommand CommandDocumentCopyPath
        {
            get { return _cmdDocumentCopyPath ?? (_cmdDocumentCopyPath = new RelayCommand(ActionDocumentCopyPath, CanDocumentCopyPath)); }
        }

        public ICommand CommandDocumentClose
        {
            get { return _cmdDocumentClose ?? (_cmdDocumentClose = new RelayCommand(ActionDocumentClose, CanDocumentClose)); }
        }

        public ICommand CommandDocumentCloseAll
        {
            get { return _cmdDocumentCloseAll ?? (_cmdDocumentCloseAll = new RelayCommand(ActionDocumentCloseAll, CanDocumentCloseAll)); }
        }

        public ICommand CommandDocumentSave
        {
            get { return _cmdDocumentSave ?? (_cmdDocumentSave = new RelayCommand(ActionDocumentSave, CanDocumentSave)); }
        }

        public ICommand CommandDocumentSaveAs
        {
            get { return _cmdDocumentSaveAs ?? (_cmdDocumentSaveAs = new RelayCommand(ActionDocumentSaveAs, CanDocumentSaveAs)); }
        }

        public ICommand CommandDocumentSaveViewAs
        {
            get { return _cmdDocumentSaveViewAs ?? (_cmdDocumentSaveViewAs = new RelayCommand(ActionDocumentSaveViewAs, CanDocumentSaveViewAs)); }
        }

        public ICommand CommandDocumentSaveAll
        {
            get { return _cmdDocumentSaveAll ?? (_cmdDocumentSaveAll = new RelayCommand(ActionDocumentSaveAll, CanDocumentSaveAll)); }
        }

        public ICommand CommandDocumentPrint
        {
            get { return _cmdDocumentPrint ?? (_cmdDocumentPrint = new RelayCommand(ActionDocumentPrint, CanDocumentPrint)); }
        }

        public ICommand CommandNavigatePath
        {
            get { return _cmdNavigatePath ?? (_cmdNavigatePath = new RelayCommand(ActionNavigatePath, CanNavigatePath)); }
        }

        public ICommand CommandDocumentFindShow
        {
            get { return _cmdDocumentFindShow ?? (_cmdDocumentFindShow = new RelayCommand(ActionDocumentFindShow, CanDocumentFindShow)); }
        }

        public ICommand CommandExecuteShow
        {
            get { return _cmdExecuteShow ?? (_cmdExecuteShow = new RelayCommand(ActionExecuteShow, CanExecuteShow)); }
        }

        public ICommand CommandActivateArea
        {
            get { return _cmdActivateArea ?? (_cmdActivateArea = new RelayCommand(ActionActivateArea, CanActivateArea)); }
        }

        public ICommand CommandNavigateDocument
        {
            get { return _cmdNavigateDocument ?? (_cmdNavigateDocument = new RelayCommand(ActionNavigateDocument, CanNavigateDocument)); }
        }

        public ICommand CommandNavigateView
        {
            get { return _cmdNavigateView ?? (_cmdNavigateView = new RelayCommand(ActionNavigateView, CanNavigateView)); }
        }

        public ICommand CommandNavigateGotoColumnWidth
        {
            get { return _cmdNavigateGotoColumnWidth ?? (_cmdNavigateGotoColumnWidth = new RelayCommand(ActionNavigateGotoColumnWidth, CanNavigateGotoColumnWidth)); }
        }

        public ICommand CommandNavigateGotoRow
        {
            get { return _cmdNavigateGotoRow ?? (_cmdNavigateGotoRow = new RelayCommand(ActionNavigateGotoRow, CanNavigateGotoRow)); }
        }

        public ICommand CommandNavigateGotoColumn
        {
            get { return _cmdNavigateGotoColumn ?? (_cmdNavigateGotoColumn = new RelayCommand(ActionNavigateGotoColumn, CanNavigateGotoColumn)); }
        }

        public ICommand CommandViewShowQuickFilter
        {
            get { return _cmdViewShowQuickFilter ?? (_cmdViewShowQuickFilter = new RelayCommand(ActionViewShowQuickFilter, CanViewShowQuickFilter)); }
        }

        public ICommand CommandViewShowFilter
        {
            get { return _cmdViewShowFilter ?? (_cmdViewShowFilter = new RelayCommand(ActionViewShowFilter, CanViewShowFilter)); }
        }

        public ICommand CommandViewShowDuplicateRows
        {
            get { return _cmdViewShowDuplicateRows ?? (_cmdViewShowDuplicateRows = new RelayCommand(ActionViewShowDuplicateRows, CanViewShowDuplicateRows)); }
        }

        public ICommand CommandViewShowConstruct
        {
            get { return _cmdViewShowConstruct ?? (_cmdViewShowConstruct = new RelayCommand(ActionViewShowConstruct, CanViewShowConstruct)); }
        }

        public ICommand CommandViewDuplicateCurrent
        {
            get { return _cmdViewDuplicateCurrent ?? (_cmdViewDuplicateCurrent = new RelayCommand(ActionViewDuplicateCurrent, CanViewDuplicateCurrent)); }
        }

        public ICommand CommandMessageBarClose
        {
            get { return _cmdMessageBarClose ?? (_cmdMessageBarClose = new RelayCommand(ActionMessageBarClose, CanMessageBarClose)); }
        }

        public ICommand CommandViewCloseCurrent
        {
            get { return _cmdViewCloseCurrent ?? (_cmdViewCloseCurrent = new RelayCommand(ActionViewCloseCurrent, CanViewCloseCurrent)); }
        }

        public ICommand CommandViewShowFilterAddInclusive
        {
            get { return _cmdViewShowFilterAddInclusive ?? (_cmdViewShowFilterAddInclusive = new RelayCommand(ActionViewShowFilterAddInclusive, CanViewShowFilterAddInclusive)); }
        }

        public ICommand CommandViewShowFilterAddExclusive
        {
            get { return _cmdViewShowFilterAddExclusive ?? (_cmdViewShowFilterAddExclusive = new RelayCommand(ActionViewShowFilterAddExclusive, CanViewShowFilterAddExclusive)); }
        }

        public ICommand CommandViewShowConstructFromSearch
        {
            get { return _cmdViewShowConstructFromSearch ?? (_cmdViewShowConstructFromSearch = new RelayCommand(ActionViewShowConstructFromSearch, CanViewShowConstructFromSearch)); }
        }

        public ICommand CommandViewSetLoad
        {
            get { return _cmdViewSetLoad ?? (_cmdViewSetLoad = new RelayCommand(ActionViewSetLoad, CanViewSetLoad)); }
        }

        public ICommand CommandViewSetSave
        {
            get { return _cmdViewSetSave ?? (_cmdViewSetSave = new RelayCommand(ActionViewSetSave, CanViewSetSave)); }
        }

        public ICommand CommandViewLayoutCopy
        {
            get { return _cmdViewLayoutCopy ?? (_cmdViewLayoutCopy = new RelayCommand(ActionViewLayoutCopy, CanViewLayoutCopy)); }
        }

        public ICommand CommandViewLayoutPaste
        {
            get { return _cmdViewLayoutPaste ?? (_cmdViewLayoutPaste = new RelayCommand(ActionViewLayoutPaste, CanViewLayoutPaste)); }
        }

        public ICommand CommandViewLayoutPasteAll
        {
            get { return _cmdViewLayoutPasteAll ?? (_cmdViewLayoutPasteAll = new RelayCommand(ActionViewLayoutPasteAll, CanViewLayoutPasteAll)); }
        }

        public ICommand CommandViewLayoutNew
        {
            get { return _cmdViewLayoutNew ?? (_cmdViewLayoutNew = new RelayCommand(ActionViewLayoutNew, CanViewLayoutNew)); }
        }

        public ICommand CommandViewLayoutOpenCurrent
        {
            get { return _cmdViewLayoutOpenCurrent ?? (_cmdViewLayoutOpenCurrent = new RelayCommand(ActionViewLayoutOpenCurrent, CanViewLayoutOpenCurrent)); }
        }

        public ICommand CommandViewLayoutOpenClipboard
        {
            get { return _cmdViewLayoutOpenClipboard ?? (_cmdViewLayoutOpenClipboard = new RelayCommand(ActionViewLayoutOpenClipboard, CanViewLayoutOpenClipboard)); }
        }

        public ICommand CommandViewLayoutOpenFile
        {
            get { return _cmdViewLayoutOpenFile ?? (_cmdViewLayoutOpenFile = new RelayCommand(ActionViewLayoutOpenFile, CanViewLayoutOpenFile)); }
        }

        public ICommand CommandViewNavigateRow
        {
            get { return _cmdViewNavigateRow ?? (_cmdViewNavigateRow = new RelayCommand(ActionViewNavigateRow, CanViewNavigateRow)); }
        }

        public ICommand CommandViewNavigateColumn
        {
            get { return _cmdViewNavigateColumn ?? (_cmdViewNavigateColumn = new RelayCommand(ActionViewNavigateColumn, CanViewNavigateColumn)); }
        }

        public ICommand CommandViewNavigateCell
        {
            get { return _cmdViewNavigateCell ?? (_cmdViewNavigateCell = new RelayCommand(ActionViewNavigateCell, CanViewNavigateCell)); }
        }

        public ICommand CommandNavigateCloseCurrent
        {
            get { return _cmdNavigateCloseCurrent ?? (_cmdNavigateCloseCurrent = new RelayCommand(ActionNavigateCloseCurrent, CanNavigateCloseCurrent)); }
        }

        public ICommand CommandDetailCloseCurrent
        {
            get { return _cmdDetailCloseCurrent ?? (_cmdDetailCloseCurrent = new RelayCommand(ActionDetailCloseCurrent, CanDetailCloseCurrent)); }
        }

        public ICommand CommandActivityCloseCurrent
        {
            get { return _cmdActivityCloseCurrent ?? (_cmdActivityCloseCurrent = new RelayCommand(ActionActivityCloseCurrent, CanActivityCloseCurrent)); }
        }

        public ICommand CommandDataCleanerNew
        {
            get { return _cmdDataCleanerNew ?? (_cmdDataCleanerNew = new RelayCommand(ActionDataCleanerNew, CanDataCleanerNew)); }
        }

        public ICommand CommandDataCleanerOpenFile
        {
            get { return _cmdDataCleanerOpenFile ?? (_cmdDataCleanerOpenFile = new RelayCommand(ActionDataCleanerOpenFile, CanDataCleanerOpenFile)); }
        }

        public ICommand CommandDataCleanerExecute
        {
            get { return _cmdDataCleanerExecute ?? (_cmdDataCleanerExecute = new RelayCommand(ActionDataCleanerExecute, CanDataCleanerExecute)); }
        }

        public ICommand CommandDocumentExport
        {
            get { return _cmdDocumentExport ?? (_cmdDocumentExport = new RelayCommand(ActionDocumentExport, CanDocumentExport)); }
        }

        public ICommand CommandDocumentExportToExcel
        {
            get { return _cmdDocumentExportToExcel ?? (_cmdDocumentExportToExcel = new RelayCommand(ActionDocumentExportToExcel, CanDocumentExportToExcel)); }
        }

        public ICommand CommandDataProfilesEdit
        {
            // Unlike most properties above, no predicate is passed here, so enablement is left to
            // RelayCommand's single-argument constructor.
            get { return _cmdDataProfilesEdit ?? (_cmdDataProfilesEdit = new RelayCommand(ActionDataProfilesEdit)); }
        }

        public ICommand CommandCommandsEdit
        {
            get { return _cmdCommandsEdit ?? (_cmdCommandsEdit = new RelayCommand(ActionCommandsEdit)); }
        }

        public ICommand CommandShowCommandLineParameters
        {
            get { return _cmdShowCommandLineParameters ?? (_cmdShowCommandLineParameters = new RelayCommand(ActionShowCommandLineParameters)); }
        }

        public ICommand CommandShowOptions
        {
            get { return _cmdShowOptions ?? (_cmdShowOptions = new RelayCommand(ActionShowOptions)); }
        }

        public ICommand CommandShowAbout
        {
            get { return _cmdShowAbout ?? (_cmdShowAbout = new RelayCommand(ActionShowAbout)); }
        }

        public ICommand CommandCheckLicense
        {
            get { return _cmdCheckLicense ?? (_cmdCheckLicense = new RelayCommand(ActionCheckLicense, CanCheckLicense)); }
        }

        public ICommand CommandCheckNetwork
        {
            get { return _cmdCheckNetwork ?? (_cmdCheckNetwork = new RelayCommand(ActionCheckNetwork, CanCheckNetwork)); }
        }

        public ICommand CommandCheckVersion
        {
            get { return _cmdCheckVersion ?? (_cmdCheckVersion = new RelayCommand(ActionCheckVersion)); }
        }

        /// <summary>
        /// The backing field is _cmdShowLicenseManage, not a field named after the property, so
        /// search for that name when changing this command.
        /// </summary>
        public ICommand CommandActionManageLicenses
        {
            get { return _cmdShowLicenseManage ?? (_cmdShowLicenseManage = new RelayCommand(ActionManageLicenses)); }
        }

        public ICommand CommandDebugWindow
        {
            get { return _cmdDebugWindow ?? (_cmdDebugWindow = new RelayCommand(ActionDebugWindow, CanDebugWindow)); }
        }

        #endregion

        #region COMMANDS: Document

        /// <summary>
        /// Asks for a folder through the mediator and opens it; the dialog starts at the folder
        /// remembered under "Application/LastFolderOpened", or the user's Personal folder when none
        /// is stored.
        /// </summary>
        private void ActionLocationOpen(object objParams)
        {
            MsgShowOpenFolder msgWindow = new MsgShowOpenFolder()
            {
                Description = "Open Tabular Text Folder",
                SelectedPath = AppFacilities.GetLastLocation("Application/LastFolderOpened", Environment.SpecialFolder.Personal)
            };
            // SendOne reports whether a handler processed the message and Proceed whether the user
            // confirmed it; both must be true, so a cancelled dialog or an unhandled message
            // leaves everything unchanged.
            if (ApplicationInstance.Current.Mediator.SendOne(this, msgWindow) && msgWindow.Proceed)
            {
                // The chosen folder is saved before Location_Open runs, so the next dialog starts
                // there even if opening the folder throws.
                AppFacilities.UpdateLastLocation("Application/LastFolderOpened", msgWindow.SelectedPath);
                Location_Open(msgWindow.SelectedPath);
            }
        }

        /// <summary>
        /// Opening a folder has no precondition, so the command is enabled in every state.
        /// </summary>
        private bool CanLocationOpen(object objParams)
        {

            return true;
        }

        /// <summary>
        /// Creation of the empty document, and wherever it is shown, is left entirely to the window
        /// manager.
        /// </summary>
        private void ActionDocumentNew(object objParams)
        {
            _dataEditWindowManager.NewDocument();
        }

        private bool CanDocumentNew(object objParams)
        {
            return true;
        }

        /// <summary>
        /// Shows an open-file dialog whose filter comes from the resource service's associated file
        /// list and whose start folder is read from the "Application/LastFileOpened" key, a key
        /// separate from the folder command's.
        /// </summary>
        private void ActionDocumentOpen(object objParams)
        {
            // The resource service is located on each call rather than cached, so the filter
            // reflects whatever associations the service holds when the dialog opens.
            IDataEditResourceService datEditResourceSvr = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            MsgShowOpenFile msgWindow = new MsgShowOpenFile()
            {
                Title = "Open Tabular Text File",
                Filter = datEditResourceSvr.AscociatedFiles.MakeOpenFilter(true, true),
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastFileOpened", Environment.SpecialFolder.Personal)
            };
            // Same confirmation rule as the folder command: the file is opened only when the
            // message was handled and the user chose Proceed.
            if (ApplicationInstance.Current.Mediator.SendOne(this, msgWindow) && msgWindow.Proceed)
            {
                _dataEditWindowManager.OpenDocument(msgWindow.FileName);
            }
        }

        private bool CanDocumentOpen(object objParams)
        {

            return true;
        }

        /// <summary>
        /// The parameter may name a target window model; when it is missing or not a
        /// WindowMainBaseModel, a new WindowMainMultiModel is shown and receives the document.
        /// </summary>
        private void ActionDocumentMoveTo(object objParams)
        {
            WindowMainBaseModel winModel = objParams as WindowMainBaseModel;
            IPageDocument document = DocumentCurrent as IPageDocument;
            // With no current IPageDocument there is nothing to move, so the method returns before
            // touching Pages.
            if (document == null)
            { return; }

            // The page is detached from this window first so it never belongs to two page
            // collections at once; it is then reparented to the target model before being added
            // there.
            Pages.Detach(document);
            if (winModel == null)
            { winModel = base.ViewManager.ShowView<WindowMainMultiModel>(null); }

            (document as BaseViewModel)?.MoveToNewParentModel(winModel);

            // The index returned by Add becomes the target's PageIndex, which selects the moved
            // page; for example if Add returns 3, PageIndex is set to 3 and that page becomes
            // current.
            int intIndex = winModel.Pages.Add(document as IPage);
            winModel.PageIndex = intIndex;
        }

        /// <summary>
        /// Enabled only when the current document is an IPageDocument; with an explicit target
        /// window that is enough, otherwise this window must hold more than one document.
        /// </summary>
        private bool CanDocumentMoveTo(object objParams)
        {
            WindowMainBaseModel winModel= objParams as WindowMainBaseModel;
            if (!(this.DocumentCurrent is IPageDocument)) { return false; }
            if (winModel != null)
            { 
                return true; }
            // Example: with a null parameter and DocumentCount 1 this returns false, so the last
            // document is not moved out into a new window; with DocumentCount 2 it returns true.
            return this.DocumentCount > 1;
        }

        /// <summary>
        /// The parameter is read as a string with an empty default; the folder is opened only if it
        /// still exists at click time, since it may have been removed after the Can check ran.
        /// </summary>
        private void ActionDocumentOpenRecentLocation(object objParams)
        {
            string strPath = objParams.GetParameter<string>(string.Empty);
            if (Directory.Exists(strPath)) { Location_Open(strPath); }
        }

        /// <summary>
        /// Null, empty or non-existent paths disable the recent-folder entry; only an existing
        /// directory enables it.
        /// </summary>
        private bool CanDocumentOpenRecentLocation(object objParams)
        {
            string strPath = objParams.GetParameter<string>(string.Empty);
            if (string.IsNullOrEmpty(strPath)) { return false; }
            if (Directory.Exists(strPath)) { return true; }
            return false;
        }

        /// <summary>
        /// Mirrors the recent-folder action for files: the path is rechecked with File.Exists
        /// before being handed to the window manager.
        /// </summary>
        private void ActionDocumentOpenRecentFile(object objParams)
        {
            string strPath = objParams.GetParameter<string>(string.Empty);
            if (File.Exists(strPath)) { _dataEditWindowManager.OpenDocument(strPath); }
        }

        /// <summary>
        /// A recent file entry is enabled only when its string parameter is non-empty and names an
        /// existing file.
        /// </summary>
        private bool CanDocumentOpenRecentFile(object objParams)
        {
            string strPath = objParams.GetParameter<string>(string.Empty);
            if (string.IsNullOrEmpty(strPath)) { return false; }
            if (File.Exists(strPath)) { return true; }
            return false;
        }

        /// <summary>
        /// Builds a new document from clipboard text using the default clipboard data profile and
        /// the user's clipboard exchange options; any exception is caught, logged and reported in
        /// an error message, so it does not reach the caller of the command.
        /// </summary>
        private void ActionDocumentFromClipboard(object objParams)
        {
            try
            {
                // The default clipboard profile is turned into a configuration and then overlaid
                // with the application settings; the resulting configuration and the options from
                // the next line are both passed to DataDocument.FromClipboard.
                IConfiguration config = DataProfileHelper.FindClipboardDefault(ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles).ToConfiguration(true).ApplySettings(AppFacilities.AppSettings, false);
                ExchangeOptionsCSV options = SettingsHelper.FetchExchangeOptionsClipboard(AppFacilities.UserSettings);
                _dataEditWindowManager.NewDocument(DataDocument.FromClipboard(options, config));
            }
            catch (Exception e)
            {
                MsgShowMessage error = new MsgShowMessage
                {
                    IconType = MessageIconType.Error,
                    Name = "Create Error",
                    Message = $"The following error occurred creating the Document: '{e.Message}'."
                };
                // The error is logged before the message is sent, so the log entry exists even if
                // showing the message blocks or fails.
                AppLog.Output.WriteError("Create Document Error", e);
                ApplicationInstance.Current.Mediator.SendOne(this, error);
            }
        }

        /// <summary>
        /// Enabled only while ClipboardManager reports clipboard data; the action itself can still
        /// fail on content it cannot parse, which the catch block reports.
        /// </summary>
        private bool CanDocumentFromClipboard(object objParams)
        {
            if (ClipboardManager.HaveClipboardData())
            { return true; }
            return false;
        }

        /// <summary>
        /// Opens the import dialog with a prepared parameter object and, when the user confirms,
        /// creates a new document from the adaptor and column mappings that the parameter object
        /// builds from the dialog's choices.
        /// </summary>
        private void ActionDocumentFromImport(object objParams)
        {
            try
            {
                // TargetColumns is null because a new document has no columns to map into, and
                // ImportSource is null so no source is preselected; the clipboard configuration
                // and options are built the same way as in the clipboard command.
                ImportTextParams importParameters = new ImportTextParams()
                {
                    TargetColumns = default(IColumnCollection),
                    Configuration = new ConfigurationCSV().ApplySettings(AppFacilities.AppSettings, true),
                    ClipboardConfiguration = DataProfileHelper.FindClipboardDefault(ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles).ToConfiguration(true).ApplySettings(AppFacilities.AppSettings, false),
                    ClipboardOptions = SettingsHelper.FetchExchangeOptionsClipboard(AppFacilities.UserSettings),
                    ImportSource = default(WindowImportTextModel.ImportSource?)
                };
                // The lambda assigns the same importParameters instance the dialog edits, so
                // CreateAdaptor and MakeSourceToDestMappings see the dialog's changes; comparing
                // with == true treats both false and null results as cancel.
                if (base.ViewManager.ShowViewInline<WindowImportTextModel>(this, (re) => { re.Parameters = importParameters; }) == true)
                { _dataEditWindowManager.NewDocument(importParameters.CreateAdaptor(), importParameters.MakeSourceToDestMappings()); }
            }
            catch (Exception e)
            {
                MsgShowMessage error = new MsgShowMessage
                {
                    IconType = MessageIconType.Error,
                    Name = "Create Error",
                    Message = $"The following error occurred creating the Document: '{e.Message}'."
                };
                AppLog.Output.WriteError("Create Document Error", e);
                ApplicationInstance.Current.Mediator.SendOne(this, error);
            }
        }

        private bool CanDocumentFromImport(object objParams)
        {
            return true;
        }

        /// <summary>
        /// The null-conditional chain yields null when there is no current document, no current
        /// view or no document view, and any of these ends the action without creating anything.
        /// </summary>
        private void ActionDocumentFromView(object objParams)
        {
            IDataView dataView = this.DocumentCurrent?.ViewCurrent?.DocumentView;
            if (dataView == null) { return; }
            _dataEditWindowManager.NewDocument(DataDocument.FromView(dataView)); 
        }

        /// <summary>
        /// Disabled for the main document view, so this only copies derived views into a new
        /// document.
        /// </summary>
        private bool CanDocumentFromView(object objParams)
        {
            IDataView dataView = this.DocumentCurrent?.ViewCurrent?.DocumentView;
            if (dataView == null) { return false; }
            if (dataView is DataEdit.Engine.Document.DocumentView.DocumentViewMain ) { return false; }
            // Both counts must be positive; for example a view with 3 columns and 0 rows returns
            // false, as does one with 0 columns and 5 rows.
            return (dataView.DataView.Columns.Count> 0 && dataView.DataView.Rows.Count > 0);
        }
        #endregion

        #region COMMANDS: Import

        /// <summary>
        /// Append and Join differ only in the boolean passed to _ActionImport; both leave the
        /// import source null.
        /// </summary>
        private void ActionDocumentImportAppend(object objParam)
        {
            _ActionImport(null, false);
        }

        /// <summary>
        /// Import needs a current document that is not busy; while IsProcessing is true the command
        /// stays disabled so a second import cannot start on the same document.
        /// </summary>
        private bool CanDocumentImportAppend(object objParam)
        {
            IPageData pageData = this.DocumentCurrent;
            if (pageData == null)
            { return false; }
            if (pageData.IsProcessing)
            { return false; }
            return true;
        }

        /// <summary>
        /// Passes true as the second argument, the only difference from the append action above.
        /// </summary>
        private void ActionDocumentImportJoin(object objParam)
        {
            _ActionImport(null, true);
        }

        private bool CanDocumentImportJoin(object objParam)
        {
            IPageData pageData = this.DocumentCurrent;
            if (pageData == null)
            { return false; }
            if (pageData.IsProcessing)
            { return false; }
            return true;
        }
        /// <summary>
        /// Passes ImportSource.Clipboard where the append and join actions pass null.
        /// </summary>
        private void ActionDocumentImportClipboard(object objParams)
        {
            _ActionImport(WindowImportTextModel.ImportSource.Clipboard, false);
        }

        /// <summary>
        /// Adds a clipboard data check to the same current-document and IsProcessing conditions
        /// used by the append and join commands.
        /// </summary>
        private bool CanDocumentImportClipboard(object objParams)
        {
            IPageData pageData = this.DocumentCurrent;
            if (pageData == null)
            { return false; }
            if (pageData.IsProcessing)
            { return false; }
            return ClipboardManager.HaveClipboardData();
        }
        #endregion

    }
}
