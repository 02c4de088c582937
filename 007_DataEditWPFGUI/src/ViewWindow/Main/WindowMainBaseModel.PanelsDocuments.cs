/*
 * Manages the main window's side panels, popups, status figures, drag-and-drop, document creation
 * and opening, view layouts, the PagePerRow window, options and data-cleaner runs. Choosing a
 * SubPanelType builds a new panel model and assigns it to SubPanelCurrent, whose setter disposes
 * the old panel, broadcasts the new activation area and raises the dependent bindings. The sub
 * panel and the PagePerRow window exclude each other: picking a non-None sub panel closes
 * PagePerRow, and opening PagePerRow sets the sub panel to None. Dropped files are sorted by
 * extension, either into new documents or into actions on the current document. The Update and
 * Check methods only raise flags and do no work on the spot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core;
using WelmeLio.Core.WPFGUI;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.EntityRelationship.Helper;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.Interface.DragDrop;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Helper;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Macro;
using DataApp.Shared.Engine;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.Constant;
using DataEdit.WPFGUI.Document;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Events;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using DataEdit.WPFGUI.ViewWindow.PagePerRow;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Params;
using DataEdit.WPFGUI.ViewWindow.Options.Params;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    /// <summary>
    /// Main window.
    /// </summary>
    public abstract partial class WindowMainBaseModel : BaseWindowViewModel, IPageContainer, IDropable
    {
        // Panels ------------------------------------------------------------------
        #region Page SuperPanel

        public ISuperPanel SuperPanelCurrent
        {
            get { return _currentSuperPanel; }
            private set
            {
                // Assigning the instance already held does nothing, so the panel is not disposed,
                // no message is sent and no property is raised.
                if (!Object.Equals(_currentSuperPanel, value))
                {
                    if (_currentSuperPanel != null)
                    {
                        // The outgoing panel is disposed before the new one is stored, so the
                        // window treats the panel it holds as its own to release.
                        _currentSuperPanel.TryDispose();
                        _currentSuperPanel = null;
                    }

                    _currentSuperPanel = value;
                    if (_currentSuperPanel != null)
                    {
                        // Set activation area
                        this.SendMessageScopeAll(() => new MsgActivateArea(ActivationArea.SuperPanel));
                    }
                    else
                    {
                        // Keeps the stored panel type in step with the absence of a panel, so a
                        // later request for the same type is seen as a change.
                        _superPanelType = SuperPanelType.None;

                        // Reset Activation area
                        this.SendMessageScopeAll(() => new MsgActivateArea(ActivationArea.Grid));
                    }

                    // Visibility and width are computed from the current panel, so both must be
                    // raised whenever it changes.
                    RaisePropertyChanged(nameof(SuperPanelCurrent));
                    RaisePropertyChanged(nameof(SuperPanelVisible));
                    RaisePropertyChanged(nameof(SuperPanelWidth));
                }
            }
        }

        public bool SuperPanelVisible
        {
            get { return SuperPanelCurrent != null; }
        }

        public GridLength SuperPanelWidth
        {
            // With no panel the column reports Auto, but the stored pixel width is kept and comes
            // back when a panel is shown again.
            get { return SuperPanelCurrent != null ? _superPanelWidth : GridLength.Auto; }
            set
            {
                // Sets arriving while no panel is shown are dropped, so the Auto width reported
                // then is never stored as the panel's width.
                if (SuperPanelCurrent == null)
                    return;

                // The value is clamped into the min..max range, and a clamped result is always a
                // pixel GridLength, because the GridLength(double) constructor is used.
                if (value.Value > _maxSuperPanelWidth)
                    value = new GridLength(_maxSuperPanelWidth);
                if (value.Value < _minSuperPanelWidth)
                    value = new GridLength(_minSuperPanelWidth);

                SetAndNotify(ref _superPanelWidth, value, nameof(SuperPanelWidth));
            }
        }
        #endregion Page SuperPanel



        #region Page SubPanel

        /// <summary>
        /// Current user interface selection for the sub panel.
        /// </summary>
        public SubPanelType SubPanelType
        {
            get { return _subPanelType; }
            set
            {
                // In single-document mode the DataView panel is refused silently, with no change
                // and no notification.
                if (IsSingleDocument && value == SubPanelType.DataView)
                    return; // Do not allow

                if (!Object.Equals(_subPanelType, value))
                {
                    // Any real panel closes the PagePerRow window first, because the two cannot be
                    // shown together; None leaves that window alone.
                    if (value != SubPanelType.None)
                        PagePerRow_Show(false);

                    // The type is stored before the panel model is built, so the new panel and the
                    // SubPanelCurrent setter both see the requested type.
                    _subPanelType = value;
                    switch (_subPanelType)
                    {
                        // Each case builds a fresh panel model owned by this window; the
                        // SubPanelCurrent setter disposes whatever panel was there before.
                        case SubPanelType.None:
                            SubPanelCurrent = null;
                            break;
                        case SubPanelType.DataView:
                            SubPanelCurrent = new PanelDataViewModel(this);
                            break;
                        case SubPanelType.ViewLayout:
                            SubPanelCurrent = new PanelViewLayoutModel(this);
                            break;
                        case SubPanelType.CellView:
                            SubPanelCurrent = new PanelCellViewModel(this);
                            break;
                        case SubPanelType.CommandList:
                            SubPanelCurrent = new PanelCommandListModel(this);
                            break;
                        case SubPanelType.DocumentProperties:
                            SubPanelCurrent = new PanelDocumentPropertiesModel(this);
                            break;
                    }
                }
            }
        }

        public ISubPanel SubPanelCurrent
        {
            get { return _currentSubPanel; }
            private set
            {
                if (!Object.Equals(_currentSubPanel, value))
                {
                    // The Changing hook and message go out before the old panel is disposed, so
                    // listeners can still reach it. Changed is sent only after the bindings are
                    // raised.
                    OnSubPanelChanging();
                    ScopedMediator.SendAll(this, () => new MsgSubPanelChange(DataEdit.WPFGUI.Messages.Constant.ChangeType.Changing));

                    if (_currentSubPanel != null)
                    {
                        _currentSubPanel.TryDispose();
                        _currentSubPanel = null;
                    }

                    _currentSubPanel = value;
                    if (_currentSubPanel != null)
                    {
                        // Set activation area
                        this.SendMessageScopeAll(() => new MsgActivateArea(ActivationArea.SubPanel));
                    }
                    else
                    {
                        // Writes the field rather than the SubPanelType property, so clearing the
                        // panel does not run the setter's switch again.
                        _subPanelType = SubPanelType.None;

                        // Reset Activation area
                        this.SendMessageScopeAll(() => new MsgActivateArea(ActivationArea.Grid));
                    }

                    // SubPanelType is raised as well, because a null panel resets the stored type
                    // above.
                    RaisePropertyChanged(nameof(SubPanelType));
                    RaisePropertyChanged(nameof(SubPanelCurrent));
                    RaisePropertyChanged(nameof(SubPanelVisible));
                    RaisePropertyChanged(nameof(SubPanelWidth));

                    ScopedMediator.SendAll(this, () => new MsgSubPanelChange(DataEdit.WPFGUI.Messages.Constant.ChangeType.Changed));
                    OnSubPanelChanged();
                }
            }
        }


        

        public bool SubPanelVisible
        {
            get { return SubPanelCurrent != null; }
        }

        public GridLength SubPanelWidth
        {
            // Behaves like SuperPanelWidth: Auto while hidden, and sets are ignored unless a panel
            // is shown.
            get { return SubPanelCurrent != null ? _subPanelWidth : GridLength.Auto; }
            set
            {
                if (SubPanelCurrent == null)
                    return;

                // Clamps into the min..max range; any clamped value becomes a pixel length.
                if (value.Value > _maxSubPanelWidth)
                    value = new GridLength(_maxSubPanelWidth);
                if (value.Value < _minSubPanelWidth)
                    value = new GridLength(_minSubPanelWidth);

                SetAndNotify(ref _subPanelWidth, value, nameof(SubPanelWidth));
            }
        }

        public bool HaveExternalEditor
        {
            // True while the cell view panel is open or PagePerRow parameters exist, meaning the
            // PagePerRow window is active.
            get { return _subPanelType == SubPanelType.CellView || _pagePerRowParameters != null; }
        }
        #endregion Page SubPanel



        #region Quick Find

        public Popup_DocumentFindModel DocumentQuickFind
        {
            get { return _documentFindModel; }
            private set
            {
                // Notifies only on a real change of the popup model.
                if (!Object.Equals(_documentFindModel, value))
                {
                    _documentFindModel = value;

                    RaisePropertyChanged(nameof(DocumentQuickFind));
                }
            }
        }
        #endregion

        #region Command Navigation

        public Popup_CommandExecuteModel CommandQuickExecute
        {
            get { return _commandExecuteModel; }
            private set
            {
                // Notifies only on a real change of the popup model.
                if (!Object.Equals(_commandExecuteModel, value))
                {
                    _commandExecuteModel = value;

                    RaisePropertyChanged(nameof(CommandQuickExecute));
                }
            }
        }
        #endregion

        // MultiDocument state properties ------------------------------------------------------------------
        #region MultiDocument PagePerRow

        public bool ShowPagePerRow
        {
            // Tied to the parameters object, which PagePerRow_Show creates and PagePerRow_Complete
            // clears.
            get { return _pagePerRowParameters != null; }
        }
        #endregion MultiDocument PagePerRow

        // MultiDocument menu properties ---------------------------------------------------------------
        #region Current Document

        public int? DocumentColumns
        {
            // Each of these yields null when there is no current document or any link in the chain
            // is missing. The Document counts read the whole table, while the View counts read the
            // current view's data view.
            get { return DocumentCurrent?.DataDocument?.DocumentTable?.Columns.Count; }
        }

        public int? DocumentRows
        {
            get { return DocumentCurrent?.DataDocument?.DocumentTable?.Rows.Count; }
        }

        public int? ViewColumns
        {
            get { return DocumentCurrent?.ViewCurrent?.DocumentView?.DataView?.Columns.Count; }
        }

        public int? ViewRows
        {
            get { return DocumentCurrent?.ViewCurrent?.DocumentView?.DataView?.Rows.Count; }
        }

        public string Selection
        {
            get
            {
                // Null when there is no current view or selection; otherwise the selection's own
                // text description, and below it the spreadsheet-style one.
                return DocumentCurrent?.ViewCurrent?.Selection?.MakeDescription();
            }
        }

        public string SelectionExcel
        {
            get
            {
                return DocumentCurrent?.ViewCurrent?.Selection?.MakeDescriptionExcel();
            }
        }


        public int? SelectedCells
        {
            // Null rather than zero when there is no selection.
            get { return DocumentCurrent?.ViewCurrent?.Selection?.CellCount; }
        }
        #endregion Current Document

        // MultiDocument MRU ---------------------------------------------------------------

        public MRUFileCollection DocumentMRULocations
        {
            get
            {
                // The MRU lists are loaded on every read, before the field is returned.
                MRUEntries_Load();
                return _mruDocumentLocations;
            }
        }

        public MRUFileCollection DocumentMRUFiles
        {
            get
            {
                MRUEntries_Load();
                return _mruDocumentFiles;
            }
        }

        /// <summary>
        /// Application title has changed
        /// </summary>
        public void UpdateApplicationTitle()
        {
            // Each page rebuilds its own title, then a page-state check is flagged.
            foreach (IPage page in _documentPages)
                page.UpdateTitle();

            _checkPageState = true;
        }

        public void MoveToPage(int pageIndex)
        {
            // Wraps around: with 3 pages, -1 becomes 2 and 3 becomes 0. With no pages, -1 stays
            // -1, and 0 also resolves to 0 because 0 >= 0.
            if (pageIndex < 0)
                pageIndex = _documentPages.Count - 1;
            if (pageIndex >= _documentPages.Count)
                pageIndex = 0;

            this.PageIndex = pageIndex;
        }

        public void CheckPageState()
        {
            // Only raises the flag; the check itself is not done here.
            _checkPageState = true;
        }

        public void UpdateProgress()
        {
            // Only raises the flag; the progress update is not done here.
            _updateProgress = true;
        }

        public void UpdateStatus()
        {
            _updateStatus = true;
        }

        public void UpdateLiteMessage()
        {
            // Sets _bUpdateMode; nothing else happens in this call.
            _bUpdateMode = true;
        }


        public void ResetPanelWidths()
        {
            // Both widths go back to 250 pixels. While a panel is hidden its getter still reports
            // Auto.
            _superPanelWidth = new GridLength(250d);
            _subPanelWidth = new GridLength(250d);

            RaisePropertyChanged(nameof(SuperPanelWidth));
            RaisePropertyChanged(nameof(SubPanelWidth));
        }

        public bool ResetClosePending()
        {
            // Test-and-clear: returns true once for each pending close, then false until the flag
            // is set again.
            if (_closePending)
            {
                _closePending = false;
                return true;
            }

            return false;
        }

        public bool ConfirmClose()
        {
            // Only document pages are offered for confirmation, and the result of
            // Document_ConfirmCloseAll is passed straight back.
            List<IPageDocument> documentsForClose = _documentPages.OfType<IPageDocument>().ToList();
            if (Document_ConfirmCloseAll(documentsForClose, true))
                return true;

            return false;
        }



        public event ViewChangeEventDelegate CurrentPageChanged
        {
            // Custom accessors store subscribers in the _evntPageChange delegate field.
            add { _evntPageChange += value; }
            remove { _evntPageChange -= value; }
        }

        protected virtual void OnCurrentPageChanged(int item)
        {
            // The null test skips raising the event when nothing is subscribed.
            if (_evntPageChange != null)
                _evntPageChange.Invoke(this, new ViewChangeEventArgs(item));
        }

        #region IDropable

        bool IDropable.DropSupportsMove()
        {
            // Drops are never treated as moves, so the source keeps its files.
            return false;
        }

        void IDropable.DropData(IDataObject dataObject, IDropableElement element)
        {
            string[] files = null;


            if (dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                // With autoConvert set, any payload that is not a string array becomes null and
                // the drop is ignored.
                files = dataObject.GetData(DataFormats.FileDrop, true) as string[];
            }
            if (files == null || !files.Any())
                return;

            int nDocumentOpenCount = 0;
            List<string> viewLayoutFiles = new List<string>();
            List<string> viewSetFiles = new List<string>();
            List<string> dataCleanerFiles = new List<string>();
            foreach (string file in files)
            {
                // Empty entries are skipped and count for nothing.
                if (String.IsNullOrEmpty(file))
                    continue;

                // Files are sorted by lower-cased extension. Any unrecognised extension is opened
                // as a new document and counted.
                switch (Path.GetExtension(file).ToLower())
                {
                    case ".viewset":
                        viewSetFiles.Add(file);
                        break;
                    case ".viewlay":
                        viewLayoutFiles.Add(file);
                        break;
                    case ".dataclean":
                        dataCleanerFiles.Add(file);
                        break;
                    default:
                        // Open a new document.
                        _dataEditWindowManager.OpenDocument(file);
                        nDocumentOpenCount++;
                        break;
                }
            }

            // Open anything that a view supports *for the current document*
            if (nDocumentOpenCount == 0)
            {
                if (viewSetFiles.Count > 0)
                    DocumentCurrent?.ViewSet_Open(viewSetFiles.ToArray());

                if (viewLayoutFiles.Count > 0)
                {
                    foreach (string file in viewLayoutFiles)
                        ActionViewLayoutApply(ViewLayout_Open(file), LayoutApplicationScope.Document);
                }

                if (dataCleanerFiles.Count > 0)
                {
                    foreach (string file in dataCleanerFiles)
                    {
                        // Only the first cleaner file that loads is run, on the current document;
                        // the return skips any further cleaner files.
                        DataCleanRules dataCleaner = DataCleanRules.FromFile(file);
                        if (dataCleaner != null)
                        {
                            DataCleaner_Run(dataCleaner, EditScopeMulti.Document);
                            return;
                        }
                    }
                }
            }
        }

        bool IDropable.CanDropData(IDataObject dataObject, IDropableElement element)
        {
            // Any file drop is accepted whatever the extensions; DropData does the sorting.
            if (dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                return true;
            }

            return false;
        }
        #endregion IDropable

        #region Document File Handling

        internal void Document_New()
        {
            // A CSV configuration takes the application's default settings before the new document
            // is created with it.
            IConfiguration config = new ConfigurationCSV()
                                            .ApplyDefaults(AppFacilities.AppSettings, false);

            // The window manager picks the window for the document (by window mode); that window
            // selects the new page and runs its Document_AfterCreate.
            _dataEditWindowManager.NewDocument(DataDocument.CreateNew(10, 20, config));
        }

        internal void Document_New(IAdapter adapter, int?[] columnMappings)
        {
            // The page is added and selected before Document_AfterCreate runs on DocumentCurrent,
            // so that call reaches whichever document is current after the switch.
            int nPageIndex = _documentPages.Add(PageDocumentModel.Document_New(this, adapter, columnMappings));
            PageIndex = nPageIndex;

            DocumentCurrent?.Document_AfterCreate();
        }

        internal void Document_New(DataDocument dataDocument)
        {
            int nPageIndex = _documentPages.Add(PageDocumentModel.Document_New(this, dataDocument));
            PageIndex = nPageIndex;

            DocumentCurrent?.Document_AfterCreate();
        }

        internal void Document_Open(string fileName, OpenParameters openParameters)
        {
            try
            {
                // The last location is recorded before the open, so a failed open still updates
                // it. On failure no page is added, the MRU is not touched, and the error is logged
                // and shown.
                AppFacilities.UpdateLastLocation("Application/LastFileOpened", fileName);
                int nPageIndex = _documentPages.Add(PageDocumentModel.Document_Open(this, fileName, openParameters));
                PageIndex = nPageIndex;

                MRUDocument_AddFile(fileName);
            }
            catch (Exception ex)
            {
                MsgShowMessage sMsg = new MsgShowMessage()
                {
                    IconType = MessageIconType.Error,
                    Name = "Open Error",
                    Message = "The following error occurred opening the Document: '" + ex.Message + "'."
                };
                AppLog.Output.WriteError("Open Document Error", ex);
                ApplicationInstance.Current.Mediator.SendOne(this, sMsg);
            }
        }

        public void Document_AfterSave(IPageData documentPage)
        {
            // Only PageDocumentModel pages add their file to the MRU, but titles are refreshed for
            // every save.
            if (documentPage is PageDocumentModel)
            {
                MRUDocument_AddFile(documentPage.DataDocument.FileName);
            }

            UpdateApplicationTitle();
        }

        public ViewLayoutRecord ViewLayout_Load()
        {
            // Shows a single-file dialog starting at the last utility folder. It returns null when
            // the dialog is cancelled or the file fails to load, and a load failure is also logged
            // and shown to the user.
            MsgShowOpenFile sMsg = new MsgShowOpenFile()
            {
                Title = "Open View Layout File",
                Filter = "View Layout (*.viewlay)|*.viewlay|All files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal),
                Multiselect = false
            };

            if (ApplicationInstance.Current.Mediator.SendOne(this, sMsg) && sMsg.Proceed)
            {
                // The folder is remembered even if parsing then fails.
                AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", sMsg.FileName);
                try
                {
                    return ViewLayoutRecordExtensions.FromFile(sMsg.FileName);
                }
                catch (Exception ex)
                {
                    MsgShowMessage sMsgError = new MsgShowMessage()
                    {
                        IconType = MessageIconType.Error,
                        Name = "Open Error",
                        Message = "The following error occurred opening the View Layout: '" + ex.Message + "'."
                    };
                    AppLog.Output.WriteError("Open View Layout Error", ex);
                    ApplicationInstance.Current.Mediator.SendOne(this, sMsgError);
                }
            }

            return null;
        }

        public ViewLayoutRecord ViewLayout_Open(string fileName)
        {
            try
            {
                // The silent variant used for dropped files: errors are only logged and null is
                // returned, with no message to the user.
                return ViewLayoutRecordExtensions.FromFile(fileName);
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Open View Layout Error", ex);
            }
            return null;
        }


        /// <summary>
        /// Show the 'PagePerRow' view over this one.
        /// </summary>
        public void PagePerRow_Show(bool openPagePerRow)
        {
            // Opening needs a current document and closes any sub panel first. The first open
            // creates the parameters, starting at the selection's top row or 0, and shows the
            // window with PagePerRow_Complete as its callback. Later calls just reactivate that
            // window with the same parameters.
            if (openPagePerRow)
            {
                if (DocumentCurrent == null)
                    return;
                // Setting None does not call back into PagePerRow_Show, so there is no loop
                // between the two.
                SubPanelType = SubPanelType.None;

                if (_pagePerRowParameters == null)
                {
                    _pagePerRowParameters = new PagePerRowParams(this)
                    {
                        RowNumber = DocumentCurrent?.ViewCurrent?.Selection?.Bounds.TopRow ?? 0,
                        GesturesPath = this.AppEnvironment.Gestures_GetPath()
                    };
                    ViewManager.ShowView<WindowPagePerRowModel>(this, true,
                        re =>
                        {
                            re.Parameters = _pagePerRowParameters;
                        },
                        PagePerRow_Complete);
                }
                else
                {
                    // Already visible, update it
                    ViewManager.ActivateView<WindowPagePerRowModel>(
                        re =>
                        {
                            re.Parameters = _pagePerRowParameters;
                        }
                    );
                }
            }
            else
            {
                // Closing does not clear the parameters here; ShowPagePerRow stays true until
                // PagePerRow_Complete runs.
                ViewManager.CloseView<WindowPagePerRowModel>(this);
            }
            // Both branches refresh the current document's read-only state and the ShowPagePerRow
            // binding.
            DocumentCurrent?.UpdateReadOnly();
            RaisePropertyChanged(nameof(ShowPagePerRow));
        }

        private bool PagePerRow_Visible()
        {
            // The same test as ShowPagePerRow.
            return _pagePerRowParameters != null;
        }

        private void PagePerRow_Complete(WindowPagePerRowModel editRuleSetModel, bool? bResult)
        {
            // The parameters are cleared whatever the dialog result, so the next open builds new
            // ones from the current selection.
            _pagePerRowParameters = null;
            DocumentCurrent?.UpdateReadOnly();
            RaisePropertyChanged(nameof(ShowPagePerRow));
        }

        // Options ---------------------------------------------------------------
        public void Options_Show()
        {
            // The options view edits the application and user settings. A null result from the
            // inline view counts as cancel.
            var setting = new OptionsParams(this.AppFacilities.AppSettings,
                                            this.AppFacilities.UserSettings);
            if (ViewManager.ShowViewInline<Options.WindowOptionsModel>(this,
                    re =>
                    {
                        re.Parameters = setting;
                    }) ?? false)
            {
                // Refresh settings
                base.AppEnvironment.RefreshSettings();
                // After a confirmed change, the environment, resources and every data page refresh
                // first, and then the settings are saved.
                _dataEditResources.RefreshSettings();
                foreach (var document in _documentPages.Iterate<IPageData>())
                {
                    document.RefreshSettings();
                }
                base.AppFacilities.SaveSettings();

                // Refresh the sub panel configuration as well
                if (this.SubPanelCurrent is IConfigSupplier configSupplier)
                    configSupplier.RefreshConfiguration();
            }
        }

        public void Windows_Changed()
        {
            // Raised so bindings reread FilterWindows.
            RaisePropertyChanged(nameof(FilterWindows));
        }

        public string DataCleaner_FileBrowse()
        {
            // Only picks a path: the chosen file name or null is returned, and reading the file is
            // left to the caller.
            MsgShowOpenFile sMsg = new MsgShowOpenFile()
            {
                Title = "Open Data Cleaner",
                Filter = "Data Cleaner (*.dataclean)|*.dataclean|All Files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal),
                Multiselect = false
            };

            if (ApplicationInstance.Current.Mediator.SendOne(this, sMsg) && sMsg.Proceed)
            {
                // The chosen folder is remembered for the next utility dialog.
                AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", sMsg.FileName);
                try
                {
                    return sMsg.FileName;
                }
                catch (Exception ex)
                {
                    MsgShowMessage sMsgError = new MsgShowMessage()
                    {
                        IconType = MessageIconType.Error,
                        Name = "Open Error",
                        Message = "The following error occurred opening the View Layout: '" + ex.Message + "'."
                    };
                    AppLog.Output.WriteError("Open View Layout Error", ex);
                    ApplicationInstance.Current.Mediator.SendOne(this, sMsgError);
                }
            }

            return null;
        }

        public bool DataCleaner_Run(DataCleanRules dataCleaner, EditScopeMulti editScope)
        {
            // A null rule set returns false. Any other call returns true, even when no document is
            // current and nothing runs.
            if (dataCleaner == null)
                return false;

            switch (editScope)
            {
                // Any scope other than AllDocuments is treated as Document.
                default:
                case EditScopeMulti.Document:
                    // Each document gets its own executor from CreateExecutor, and the action is
                    // started through the page's command machinery.
                    DocumentCurrent?.StartCommandAction<CmdActionApplyCleaner>(
                        new CmdActionApplyCleaner(editScope),
                        dataCleaner.CreateExecutor());
                break;
                case EditScopeMulti.AllDocuments:
                    // Every data page is given its own action, with the scope passed on to the
                    // action.
                    foreach (var documentPage in this.Pages.Iterate<IPageData>())
                    {
                        documentPage?.StartCommandAction<CmdActionApplyCleaner>(
                            new CmdActionApplyCleaner(editScope),
                            dataCleaner.CreateExecutor());
                    }
                    break;
            }
            return true;
        }
        #endregion
    }
}
