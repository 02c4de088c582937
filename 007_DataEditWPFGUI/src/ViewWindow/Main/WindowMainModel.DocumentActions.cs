/*
 * Provides the main window's command properties and the actions that open, create, import into,
 * reload, lock and close tabular documents. Each command property builds a RelayCommand the first
 * time it is read, pairing an Action method with an optional Can method that decides whether the
 * command is enabled. Most actions work on the shared page list (_documentPages or Pages) and on
 * the selected page (PageIndex, PageCurrent, DocumentCurrent). Dialogs and confirmations are sent
 * as messages through ZoneApplication.Current.Mediator, and the action continues only when the
 * message reports Proceed. Creating or importing a document goes through the inline
 * WindowImportTextModel dialog or DataDocument factory methods, then adds a PageDocumentModel page
 * and selects it.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText.Params;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.ActionView.Document;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Commands.Action;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.Interface.DragDrop;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.IO;
using System.Printing;
using System.Windows.Input;
using System.Xml.Linq;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document;
using static DataApp.Shared.WPFGUI.ViewWindow.ImportText.WindowImportTextModel;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataApp.Shared.Engine.FormatList.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.Engine.Document.Constant;
using System.Collections.Generic;
using System.Linq;
using DataEdit.WPFGUI.Messages.Detail;
using DataEdit.WPFGUI.Messages.Service;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    // The Main Window
    public partial class WindowMainModel
        : BaseWindowViewModel, IPageContainer, IDropable
    {

        #region Command Models

        /// <summary>
        /// Create new View
        /// </summary>
        public ICommand CommandViewLayoutNew
        {
            // The backing field is null until the first read, so ?? builds the RelayCommand once
            // and stores it in the field. Every later read returns that same instance, which keeps
            // the bindings stable. The Can delegate is handed over with the action so the command
            // can query enablement. The other command properties in this region follow the same
            // pattern.
            get {
                return _cmdViewLayoutNew
                    ?? (_cmdViewLayoutNew = new RelayCommand(ActionViewLayoutNew, CanViewLayoutNew));
            }
        }

        /// <summary>
        /// Open the Current View
        /// </summary>
        public ICommand CommandViewLayoutOpenCurrent
        {
            get {
                return _cmdViewLayoutOpenCurrent
                    ?? (_cmdViewLayoutOpenCurrent = new RelayCommand(ActionViewLayoutOpenCurrent, CanViewLayoutOpenCurrent));
            }
        }

        /// <summary>
        /// Create the layout from the Clipboard
        /// </summary>
        public ICommand CommandViewLayoutOpenClipboard
        {
            get {
                return _cmdViewLayoutOpenClipboard
                    ?? (_cmdViewLayoutOpenClipboard = new RelayCommand(ActionViewLayoutOpenClipboard, CanViewLayoutOpenClipboard));
            }
        }

        /// <summary>
        /// Open a layout from File
        /// </summary>
        public ICommand CommandViewLayoutOpenFile
        {
            get {
                return _cmdViewLayoutOpenFile
                    ?? (_cmdViewLayoutOpenFile = new RelayCommand(ActionViewLayoutOpenFile, CanViewLayoutOpenFile));
            }
        }

        /// <summary>
        /// Navigate to a row of the view
        /// </summary>
        public ICommand CommandViewNavigateRow
        {
            // Same lazy pattern: the RelayCommand pairs ActionViewNavigateRow with
            // CanViewNavigateRow and is cached in _cmdViewNavigateRow after the first read.
            get
            {
                return _cmdViewNavigateRow
                    ?? (_cmdViewNavigateRow = new RelayCommand(ActionViewNavigateRow, CanViewNavigateRow));
            }
        }

        /// <summary>
        /// Navigate to a column of the view
        /// </summary>
        public ICommand CommandViewNavigateColumn
        {
            get {
                return _cmdViewNavigateColumn
                    ?? (_cmdViewNavigateColumn = new RelayCommand(ActionViewNavigateColumn, CanViewNavigateColumn));
            }
        }

        /// <summary>
        /// Navigate to a cell of the view
        /// </summary>
        public ICommand CommandViewNavigateCell
        {
            get {
                return _cmdViewNavigateCell
                    ?? (_cmdViewNavigateCell = new RelayCommand(ActionViewNavigateCell, CanViewNavigateCell));
            }
        }
        
        /// <summary>
        /// Close the current Navigate and return to previous.
        /// </summary>
        public ICommand CommandNavigateCloseCurrent
        {
            get
            {
                return _cmdNavigateCloseCurrent
                    ?? (_cmdNavigateCloseCurrent = new RelayCommand(ActionNavigateCloseCurrent, CanNavigateCloseCurrent));
            }
        }

        /// <summary>
        /// Close the current Detail and return to previous.
        /// </summary>
        public ICommand CommandDetailCloseCurrent
        {
            get
            {
                return _cmdDetailCloseCurrent
                    ?? (_cmdDetailCloseCurrent = new RelayCommand(ActionDetailCloseCurrent, CanDetailCloseCurrent));
            }
        }

        /// <summary>
        /// Close the current Activity and return to previous.
        /// </summary>
        public ICommand CommandActivityCloseCurrent
        {
            get
            {
                return _cmdActivityCloseCurrent
                    ?? (_cmdActivityCloseCurrent = new RelayCommand(ActionActivityCloseCurrent, CanActivityCloseCurrent));
            }
        }

        /// <summary>
        /// Create new Data Cleaner Command
        /// </summary>
        public ICommand CommandDataCleanerNew
        {
            get {
                return _cmdDataCleanerNew
                    ?? (_cmdDataCleanerNew = new RelayCommand(ActionDataCleanerNew, CanDataCleanerNew));
            }
        }

        /// <summary>
        /// Open a Data Cleaner Command from File
        /// </summary>
        public ICommand CommandDataCleanerOpenFile
        {
            get {
                return _cmdDataCleanerOpenFile
                    ?? (_cmdDataCleanerOpenFile = new RelayCommand(ActionDataCleanerOpenFile, CanDataCleanerOpenFile));
            }
        }

        /// <summary>
        /// Execute the Current Data Cleaner Command
        /// </summary>
        public ICommand CommandDataCleanerExecute
        {
            get
            {
                return _cmdDataCleanerExecute
                    ?? (_cmdDataCleanerExecute = new RelayCommand(ActionDataCleanerExecute, CanDataCleanerExecute));
            }
        }

        /// <summary>
        /// Export the Current Tabular Text Layout to a formatted document
        /// </summary>
        public ICommand CommandDocumentExport
        {
            get
            {
                return _cmdDocumentExport
                    ?? (_cmdDocumentExport = new RelayCommand(ActionDocumentExport, CanDocumentExport));
            }
        }

        /// <summary>
        /// Export the Current Tabular Text Layout to Excel
        /// </summary>
        public ICommand CommandDocumentExportToExcel
        {
            get
            {
                return _cmdDocumentExportToExcel
                    ?? (_cmdDocumentExportToExcel = new RelayCommand(ActionDocumentExportToExcel, CanDocumentExportToExcel));
            }
        }

        /// <summary>
        /// Open the Data Profiles Editor
        /// </summary>
        public ICommand CommandDataProfilesEdit
        {
            // Unlike most properties above, this command is built from the action alone, with no
            // Can delegate. The same is true of the commands edit, command line, options, about,
            // version and license manager commands.
            get
            {
                return _cmdDataProfilesEdit
                    ?? (_cmdDataProfilesEdit = new RelayCommand(ActionDataProfilesEdit));
            }
        }

        /// <summary>
        /// Open the Commands Editor
        /// </summary>
        public ICommand CommandCommandsEdit
        {
            get
            {
                return _cmdCommandsEdit
                    ?? (_cmdCommandsEdit = new RelayCommand(ActionCommandsEdit));
            }
        }

        /// <summary>
        /// Display the command line parameters for the current application instance
        /// </summary>
        public ICommand CommandShowCommandLineParameters
        {
            get
            {
                return _cmdShowCommandLineParameters
                    ?? (_cmdShowCommandLineParameters = new RelayCommand(ActionShowCommandLineParameters));
            }
        }

        /// <summary>
        /// Open the Application Options Editor
        /// </summary>
        public ICommand CommandShowOptions
        {
            get
            {
                return _cmdShowOptions
                    ?? (_cmdShowOptions = new RelayCommand(ActionShowOptions));
            }
        }

        /// <summary>
        /// Show the about window
        /// </summary>
        public ICommand CommandShowAbout
        {
            get
            {
                return _cmdShowAbout
                    ?? (_cmdShowAbout = new RelayCommand(ActionShowAbout));
            }
        }

        /// <summary>
        /// Check the license
        /// </summary>
        public ICommand CommandCheckLicense
        {
            get
            {
                return _cmdCheckLicense
                    ?? (_cmdCheckLicense = new RelayCommand(ActionCheckLicense, CanCheckLicense));
            }
        }

        /// <summary>
        /// Check the Network
        /// </summary>
        public ICommand CommandCheckNetwork
        {
            get
            {
                return _cmdCheckNetwork
                    ?? (_cmdCheckNetwork = new RelayCommand(ActionCheckNetwork, CanCheckNetwork));
            }
        }

        /// <summary>
        /// Check if a new version is available
        /// </summary>
        public ICommand CommandCheckVersion
        {
            get
            {
                return _cmdCheckVersion
                    ?? (_cmdCheckVersion = new RelayCommand(ActionCheckVersion));
            }
        }

        /// <summary>
        /// Show the License Manager
        /// </summary>
        public ICommand CommandActionManageLicenses
        {
            get {
                // The property name and the backing field name differ here
                // (CommandActionManageLicenses caches _cmdShowLicenseManage). Both must be kept in
                // step if either is renamed.
                return _cmdShowLicenseManage
                    ?? (_cmdShowLicenseManage = new RelayCommand(ActionManageLicenses));
            }
        }
        
        /// <summary>
        /// Open the Debug log
        /// </summary>
        public ICommand CommandDebugWindow
        {
            get
            {
                return _cmdDebugWindow
                    ?? (_cmdDebugWindow = new RelayCommand(ActionDebugWindow, CanDebugWindow));
            }
        }

        #endregion Command Models

        #region Actions

        #region Location Actions

        /// <summary>
        /// Location Open
        /// </summary>
        private void ActionLocationOpen(object objParams)
        {
            // The folder dialog starts at the location stored under the
            // "Application/LastFolderOpened" key. Environment.SpecialFolder.Personal is passed
            // along with the key for GetLastLocation to use.
            MsgShowOpenFolder message = new MsgShowOpenFolder
            {
                Description = $"Open Tabular Text Folder",
                SelectedPath = AppFacilities.GetLastLocation("Application/LastFolderOpened", Environment.SpecialFolder.Personal),
            };

            // Two conditions must both hold: SendOne must return true and the handler must set
            // Proceed. Only then is the chosen folder saved back under the same key and opened. A
            // cancelled or unhandled dialog changes nothing.
            if (ZoneApplication.Current.Mediator.SendOne(this, message) && message.Proceed)
            {
                AppFacilities.UpdateLastLocation("Application/LastFolderOpened", message.SelectedPath);
                Location_Open(message.SelectedPath);
            }
        }

        /// <summary>
        /// Query if Location Open is relevant
        /// </summary>
        private bool CanLocationOpen(object objParams)
        {
            // Opening a folder has no precondition, so the command is always enabled.
            return true;
        }

        #endregion Location Actions

        #region Document Actions

        /// <summary>
        /// Document New
        /// </summary>
        private void ActionDocumentNew(object objParams)
        {
            Document_New();
        }

        private bool CanDocumentNew(object objParams)
        {
            return true;
        }

        /// <summary>
        /// Document Open
        /// </summary>
        private void ActionDocumentOpen(object objParams)
        {
            // The open-file filter is built from the associated file types of the resource
            // service, so the dialog lists the file kinds the application registers.
            var resource = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();
            MsgShowOpenFile message = new MsgShowOpenFile
            {
                Title = $"Open Tabular Text File",
                Filter = resource.AscociatedFiles.MakeOpenFilter(true, true),
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastFileOpened", Environment.SpecialFolder.Personal),
            };

            // As with folders, the file is opened only when the message was handled and the user
            // confirmed. The initial directory is read from the "Application/LastFileOpened" key.
            if (ZoneApplication.Current.Mediator.SendOne(this, message) && message.Proceed)
            {
                Document_Open(message.FileName, true, null);
            }
        }

        private bool CanDocumentOpen(object objParams)
        {
            return true;
        }

        /// <summary>
        /// Document Move To
        /// </summary>
        private void ActionDocumentMoveTo(object objParams)
        {
            // The parameter may name a target main window. Any other value, including null, gives
            // null here.
            WindowMainModel findModel = objParams as WindowMainModel;
            IPageDocument documentMove = DocumentCurrent;

            // With no current document there is nothing to move, so nothing is detached and no
            // window is opened.
            if (documentMove == null) { return; }

            // 1 Detach from the current Main Window
            Pages.Detach(documentMove);

            // The page has already been detached from this window at this point. When no target
            // window was passed, a new main window is shown and becomes the target, so the page is
            // never left without a window.
            if (findModel == null)
            {
                findModel = ViewManager.ShowView<WindowMainModel>(null);
            }

            // 2 Add...
            int newIndex = findModel.Pages.Add(documentMove);
            // Add returns the position of the page in the target's list. Setting PageIndex to that
            // position selects the moved document in the target window.
            findModel.PageIndex = newIndex;
        }

        private bool CanDocumentMoveTo(object objParams)
        {
            return DocumentCurrent != null;
        }

        /// <summary>
        /// Document from recently used location
        /// </summary>
        private void ActionDocumentOpenRecentLocation(object objParams)
        {
            // The parameter is read as a string path, with String.Empty as the fallback when it
            // holds no string. A folder that no longer exists is ignored without a message.
            string path = objParams.GetParameter<string>(String.Empty);

            if (Directory.Exists(path))
            {
                Location_Open(path);
            }
        }
        private bool CanDocumentOpenRecentLocation(object objParams)
        {
            // The enablement test mirrors the action. An empty path disables the command before
            // any disk query is made, and only a folder that currently exists enables it.
            string path = objParams.GetParameter<string>(String.Empty);

            // Have to test individually due to query on disconnected networks
            if (String.IsNullOrEmpty(path)) { return false; }
            if (Directory.Exists(path)) { return true; }

            return false;
        }

        /// <summary>
        /// Document from recently used file
        /// </summary>
        private void ActionDocumentOpenRecentFile(object objParams)
        {
            // The recent-file path is checked again when the command runs, because the file may
            // have been removed after the enablement check. A missing file is skipped silently.
            string path = objParams.GetParameter<string>(String.Empty);

            if (File.Exists(path))
            {
                Document_Open(path, true, null);
            }
        }

        private bool CanDocumentOpenRecentFile(object objParams)
        {
            // Same order as the location check: an empty path fails at once, and File.Exists is
            // asked only for a non-empty path.
            string path = objParams.GetParameter<string>(String.Empty);

            // Have to test individually due to query on disconnected networks
            if (String.IsNullOrEmpty(path)) { return false; }
            if (File.Exists(path)) { return true; }

            return false;
        }

        /// <summary>
        /// Document from clipboard data
        /// </summary>
        private void ActionDocumentFromClipboard(object objParams)
        {
            try
            {
                // The configuration starts from the clipboard default among the resource service's
                // data profiles. It is converted with ToConfiguration(true), and the application
                // settings are then applied with false.
                IConfiguration configuration = DataProfileHelper.FindClipboardDefault(ZoneApplication.Current.Services
                    .Locate<IDataEditResourceService>().DataProfiles).ToConfiguration(true)
                    .ApplySettings(AppFacilities.AppSettings, false);

                // The CSV exchange options for the clipboard come from the user settings, not from
                // the data profile.
                ExchangeOptionsCSV exchangeOptions = SettingsHelper.FetchExchangeOptionsClipboard(
                    this.AppFacilities.UserSettings);

                // The clipboard data is parsed into a new DataDocument and wrapped in a page
                // model. Add returns the page position, and assigning it to PageIndex selects the
                // new page. DocumentCurrent is read only after that selection, so
                // Document_AfterCreate runs on the page that is current once the new index is set.
                PageIndex = _documentPages.Add(PageDocumentModel.Document_New(AreaZone,
                    DataDocument.FromClipboard(exchangeOptions, configuration)));
                DocumentCurrent?.Document_AfterCreate();
            }
            catch (Exception exCreate)
            {
                // Any exception from the profile lookup, the clipboard parse or the page creation
                // ends up here. If it is thrown before Add, no page is added. The exception is
                // written to the log and its message is shown in an error box.
                MsgShowMessage message = new MsgShowMessage
                {
                    IconType = MessageIconType.Error,
                    Name = "Create Error",
                    Message = $"The following error occurred creating the Document: '{exCreate.Message}'.",
                };

                AppLog.Output.WriteError("Create Document Error", exCreate);
                ZoneApplication.Current.Mediator.SendOne(this, message);
            }
        }

        private bool CanDocumentFromClipboard(object objParams)
        {
            // Creating from the clipboard is enabled only while ClipboardManager reports clipboard
            // data.
            if (ClipboardManager.HaveClipboardData())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Document from import
        /// </summary>
        private void ActionDocumentFromImport(object objParams)
        {
            try
            {
                // A new document has no existing table, so there are no target columns. The
                // configuration is a new ConfigurationCSV with the application settings applied
                // (true), and no import source is fixed in advance, unlike _ActionImport.
                ImportTextParams importParameters = new ImportTextParams()
                {
                    TargetColumns = null,
                    Configuration = new DataApp.Shared.Engine.ExchangeEdit.Configuration.ConfigurationCSV()
                        .ApplySettings(AppFacilities.AppSettings, true),

                    // -- Primary properties --
                    ImportSource = null,
                };

                // Get parameters
                bool? result = ViewManager.ShowViewInline<WindowImportTextModel>(this, re => re.Parameters = importParameters);

                // Capture parameters
                if (result == true)
                {
                    // A new document is created from the adaptor and column mappings that the
                    // dialog recorded in importParameters.
                    Document_New(
                        importParameters.CreateAdaptor(),
                        importParameters.MakeSourceToDestMappings());
                }
            }
            catch (Exception exCreate)
            {
                MsgShowMessage message = new MsgShowMessage
                {
                    IconType = MessageIconType.Error,
                    Name = "Create Error",
                    Message = $"The following error occurred creating the Document: '{exCreate.Message}'.",
                };

                AppLog.Output.WriteError("Create Document Error", exCreate);
                ZoneApplication.Current.Mediator.SendOne(this, message);
            }
        }

        private bool CanDocumentFromImport(object objParams)
        {
            return true;
        }
        
        /// <summary>
        /// Document New From View
        /// </summary>
        private void ActionDocumentFromView(object objParams)
        {
            // The ?. chain yields null when there is no current document, no current view, or no
            // view document. In any of these cases nothing is created.
            IDataView dataView = DocumentCurrent?.ViewCurrent?.DocumentView;

            if (dataView == null) { return; }

            // As with the clipboard, the new page's index is assigned to PageIndex before
            // DocumentCurrent is used for the after-create step.
            PageIndex = _documentPages.Add(PageDocumentModel.Document_New(AreaZone,
                DataDocument.FromView(dataView)));
            DocumentCurrent?.Document_AfterCreate();
        }

        private bool CanDocumentFromView(object objParams)
        {
            IDataView dataView = DocumentCurrent?.ViewCurrent?.DocumentView;

            if (dataView == null) { return false; }
            // A DocumentViewMain view is excluded, so only other views can become new documents.
            // The view must also have at least one column and one row; for example, 3 columns and
            // 0 rows leaves the command disabled.
            if (dataView is DataEdit.Engine.Document.DocumentView.DocumentViewMain) { return false; }

            return dataView.DataView.Columns.Count > 0
                   && dataView.DataView.Rows.Count > 0;
        }

        /// <summary>
        /// Document Append Import (text file)
        /// </summary>
        private void ActionDocumentImportAppend(object objParam)
        {
            // Appending from a text file passes no fixed source (null) and join = false, so the
            // dialog lets the user choose the source.
            _ActionImport(null, false);
        }

        private bool CanDocumentImportAppend(object objParam)
        {
            // Every import into an existing document needs a current document that is not
            // processing. _ActionImport relies on this check having passed.
            IPageDocument document = DocumentCurrent;

            if (document == null) { return false; }
            if (document.IsProcessing) { return false; }

            return true;
        }

        /// <summary>
        /// Document Join Import (text file)
        /// </summary>
        private void ActionDocumentImportJoin(object objParam)
        {
            // Join import: the same dialog with join = true, so the rows are matched by key
            // instead of being appended.
            _ActionImport(null, true);
        }

        private bool CanDocumentImportJoin(object objParam)
        {
            IPageDocument document = DocumentCurrent;

            if (document == null) { return false; }
            if (document.IsProcessing) { return false; }

            return true;
        }

        /// <summary>
        /// Document Append Import (clipboard)
        /// </summary>
        private void ActionDocumentImportClipboard(object objParams)
        {
            // Appending from the clipboard fixes the source to ImportSource.Clipboard, with join =
            // false.
            _ActionImport(ImportSource.Clipboard, false);
        }

        private bool CanDocumentImportClipboard(object objParams)
        {
            IPageDocument document = DocumentCurrent;

            if (document == null) { return false; }
            if (document.IsProcessing) { return false; }
            // Besides the document checks, the clipboard variant also requires clipboard data to
            // be present.
            if (ClipboardManager.HaveClipboardData() == false) { return false; }

            return true;
        }

        /// <summary>
        /// Document Import Data
        /// </summary>
        private void _ActionImport(ImportSource? importSource, bool joinSource)
        {
            // The document is used without a null test. The callers' Can methods are what
            // guarantee a current document that is not processing.
            IPageDocument document = DocumentCurrent;

            // Defaults are taken from the target document: its region name as culture, its table
            // columns as targets, and a Clone() of its configuration cast with as. The dialog
            // therefore receives a separate configuration object, not the document's own
            // reference.
            ImportTextParams importParameters = new ImportTextParams
            {
                // -- Default properties --
                CultureCode = document.DataDocument.DocumentRegion.Name,
                TargetColumns = document.DataDocument.DocumentTable.Columns,
                Configuration = document.DataDocument.Configuration.Clone() as IConfiguration,

                // -- Primary properties --
                ImportSource = importSource,
                JoinSource = joinSource,
            };

            // Get parameters
            bool? result = ViewManager.ShowViewInline<WindowImportTextModel>(this, re => re.Parameters = importParameters);

            // Add document
            if (result == true)
            {
                // For a join, a command action is built from the dialog results. The MatchCase,
                // IgnoreSymbols and OverWrite flags are nullable, and == true turns null into
                // false. The command is started on the document, and the return skips the plain
                // append below.
                if (joinSource == true)
                {
                    CmdActionImportJoin command = new CmdActionImportJoin
                    {
                        Source = importParameters.CreateAdaptor(),
                        SourceMappings = importParameters.MakeSourceToDestMappings(),
                        KeyMappings = importParameters.MakeKeyMapping(),
                        MatchCase = importParameters.MatchCase == true,
                        IgnoreSymbols = importParameters.IgnoreSymbols == true,
                        OverWrite = importParameters.OverWrite == true,
                    };

                    document.StartCommandAction(command, null);
                    return;
                }

                // Document Action
                document.Document_Import(
                    importParameters.CreateAdaptor(),
                    importParameters.MakeSourceToDestMappings());
            }
        }

        /// <summary>
        /// Reload the Current Document
        /// </summary>
        private void ActionDocumentReload(object objParams)
        {
            IPageDocument document = DocumentCurrent;
            // reTransform starts at true, so a document without changes reloads with no prompt.
            // Only changed documents ask the user.
            bool reTransform = true;

            if (document == null) { return; }

            // The warning offers no Cancel button. The user's answer, read from Proceed, alone
            // decides whether the reload runs.
            if (document.Document_HasChanged())
            {
                MsgActionConfirmSingle message = new MsgActionConfirmSingle
                {
                    IconType = MessageIconType.Warning,
                    Name = "Confirm Reload",
                    Message = $"The current document has been changed, all changes will be lost.\n\nAre you sure you want to Reload?",
                    ShowCancel = false
                };

                ZoneApplication.Current.Mediator.SendOne(this, message);
                reTransform = message.Proceed;
            }

            if (reTransform == true)
            {
                // Reload runs only when the document had no changes or the user confirmed.
                document.Document_Reload();
            }
        }

        /// <summary>
        /// Query if Reload is relevant
        /// </summary>
        private bool CanDocumentReload(object objParams)
        {
            IPageDocument document = DocumentCurrent;

            if (document == null) { return false; }
            if (document.IsProcessing) { return false; }
            // Reload is offered only when the document's source reports SourceCanAutoSave. A busy
            // or missing document also disables it.
            if (document.DataDocument.SourceCanAutoSave() == false) { return false; }

            return true;
        }

        /// <summary>
        /// Refresh the Current Document
        /// </summary>
        private void ActionDocumentRefresh(object objParams)
        {
            IPageDocument document = DocumentCurrent;
            // Refresh follows the same flow as reload: a prompt appears only for changed
            // documents, and Proceed decides. Only the wording and the final call differ.
            bool reTransform = true;

            if (document == null) { return; }

            if (document.Document_HasChanged())
            {
                MsgActionConfirmSingle message = new MsgActionConfirmSingle
                {
                    IconType = MessageIconType.Warning,
                    Name = "Confirm Refresh",
                    Message = $"The current document has been changed, any changes might be lost.\n\nAre you sure you want to Refresh?",
                    ShowCancel = false
                };

                ZoneApplication.Current.Mediator.SendOne(this, message);
                reTransform = message.Proceed;
            }

            if (reTransform == true)
            {
                // Runs only after a confirmation or when there were no changes.
                document.Document_Refresh();
            }
        }

        /// <summary>
        /// Query if Refresh is relevant
        /// </summary>
        private bool CanDocumentRefresh(object objParams)
        {
            IPageDocument document = DocumentCurrent;

            if (document == null) { return false; }
            if (document.IsProcessing) { return false; }
            // The same three conditions as reload enable refresh: a document, not processing, and
            // a source that can auto-save.
            if (document.DataDocument.SourceCanAutoSave() == false) { return false; }

            return true;
        }

        /// <summary>
        /// Lock the current Document
        /// </summary>
        private void ActionDocumentLock(object objParams)
        {
            // The lock is carried out by a CmdActionDocumentLock run through the current document,
            // with the command parameter passed through. With no document, nothing runs.
            DocumentCurrent?.ProcessCommandAction(new CmdActionDocumentLock(), objParams);
        }

        /// <summary>
        /// Query if the Lock Document is relevant
        /// </summary>
        private bool CanDocumentLock(object objParams)
        {
            // Enablement is delegated to the lock command's own CanExecute. The ActionContext is
            // null when there is no current document.
            return CmdActionDocumentLock.CanExecute(DocumentCurrent?.ActionContext, objParams);
        }

        /// <summary>
        /// Copy Document File location to the clipboard
        /// </summary>
        private void ActionDocumentCopyPath(object objParams)
        {
            // The parameter selects which path part to copy, and default(PathPart) is used when
            // none is given. Only three members are handled; any other value copies nothing.
            PathPart pathPart = objParams.GetParameter(default(PathPart));
            DataDocument dataDocument = DocumentCurrent?.DataDocument;

            // Copying requires a document whose source can auto-save, which matches
            // CanDocumentCopyPath.
            if (dataDocument != null && dataDocument.SourceCanAutoSave() == true)
            {
                switch (pathPart)
                {
                    // Each case copies a different document property to the clipboard: Name,
                    // FileLocation or FileName.
                    case PathPart.dataSourceName:
                        ClipboardHelper.SetText(dataDocument.Name);
                        break;
                    case PathPart.dataSource:
                        ClipboardHelper.SetText(dataDocument.FileLocation);
                        break;
                    case PathPart.dataFileName:
                        ClipboardHelper.SetText(dataDocument.FileName);
                        break;
                }
            }
        }

        /// <summary>
        /// Validate if Copy Path is relevant
        /// </summary>
        private bool CanDocumentCopyPath(object objParams)
        {
            DataDocument dataDocument = DocumentCurrent?.DataDocument;

            return dataDocument != null && dataDocument.SourceCanAutoSave() == true;
        }

        /// <summary>
        /// Close the Current Document
        /// </summary>
        private void ActionDocumentClose(object objParams)
        {
            IPageDocument document;
            // A null parameter means the current page; a non-document page whose ShowClose flag is
            // set is removed directly, without the document confirmation.
            if (objParams == null)
            {
                document = DocumentCurrent;
            }
            else
            {
                document = objParams as IPageDocument;
            }
            // The pattern tests objParams if one was given, otherwise the current page. A page
            // that is not a document is removed only when its ShowClose flag is set, and
            // Document_Close is never called for it.
            if (document == null && (objParams ?? PageCurrent) is IPage page && page.ShowClose)
            {
                _documentPages.Remove(page);
                return;
            }

            // A document is closed only after Document_ConfirmClose agrees. Document_Close runs
            // before the page is removed from the list.
            if (document != null && Document_ConfirmClose(document))
            {
                document.Document_Close();
                _documentPages.Remove(document);
            }
        }

        /// <summary>
        /// Validate if Close Document is relevant
        /// </summary>
        private bool CanDocumentClose(object objParams)
        {
            // Same parameter rule as the action: null means the current page, and anything that is
            // not an IPage disables the command.
            IPage page;
            if (objParams == null)
            {
                page = PageCurrent;
            }
            else
            {
                page = objParams as IPage;
            }

            if (page == null) { return false; }

            // Document pages can be closed whenever they are not processing, whatever their
            // ShowClose flag. Other pages depend only on ShowClose.
            if (page is IPageDocument pageDocument)
            {
                return !pageDocument.IsProcessing;
            }

            return page.ShowClose;
        }

        /// <summary>
        /// Close all documents
        /// </summary>
        private void ActionDocumentCloseAll(object objParams)
        {
            // The parameter is read two ways: as a string pool code, and as a document page to
            // keep open.
            string poolCode = objParams.GetParameter(String.Empty);
            IPageDocument documentPage = objParams as IPageDocument;
            List<IPageDocument> documents;

            // A page parameter means "close all others". For example, with pages A, B and C,
            // passing B closes A and C.
            if (documentPage != null)
            {
                documents = _documentPages.OfType<IPageDocument>().Where(page => page != documentPage).ToList();
            }
            else if (poolCode == "saved")
            {
                // The "saved" code keeps changed documents open. For example, with A and C
                // unchanged and B changed, only A and C are selected.
                documents = _documentPages.OfType<IPageDocument>().Where(page => page.Document_HasChanged() == false).ToList();
            }
            else
            {
                // Any other value selects every document page. OfType drops non-document pages in
                // all three branches, so those pages are never closed here.
                documents = _documentPages.OfType<IPageDocument>().ToList();
            }

            // The whole list is confirmed in one step. A refusal closes none of the selected
            // documents.
            if (Document_ConfirmCloseAll(documents, false))
            {
                // The lists were built with ToList, so removing pages from _documentPages inside
                // this loop does not change the sequence being iterated. Each document is closed
                // before its page is removed.
                foreach (IPageDocument document in documents)
                {
                    document.Document_Close();
                    _documentPages.Remove(document);
                }
            }
        }
        #endregion Document Actions
        #endregion Actions
    }
}
