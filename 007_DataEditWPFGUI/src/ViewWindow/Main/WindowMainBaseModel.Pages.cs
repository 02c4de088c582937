/*
 * Builds the part of the main window view model that handles the single Data Cleaner editor
 * window, the collection of document pages, the confirm-and-save steps before pages close, the
 * recent-file lists and the lazily built edit commands. _editParameters is shared between this
 * model and the editor window: it is set when the editor is shown and cleared only by the editor's
 * completion callback, so a non-null value means an editor is open. Page changes, status changes
 * and close requests mostly raise flags, and _timerUpdate_Tick later clears each flag and does the
 * matching refresh. Closing the app can be deferred by setting _closePending; the tick removes
 * pages whose close is pending and runs Exit once none are left waiting.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main
{
    using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Start;
    using DataEdit.WPFGUI.ViewWindow.Main.PanelSub;
    using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper;
    using DataApp.Shared.Engine.DataClean;
    using DataApp.Shared.Engine.DataClean.Macro;
    using DataApp.Shared.Engine.FormatList;
    using DataApp.Shared.WPFGUI.Model;
    using DataEdit.Engine.Actions;
    using DataEdit.Engine.Actions.Constant.Activity;
    using DataEdit.Engine.Actions.Helper;
    using DataEdit.WPFGUI.Contract;
    using DataEdit.WPFGUI.Helper;
    using DataEdit.WPFGUI.Macro;
    using DataEdit.WPFGUI.Messages;
    using WelmeLio.ApplicationCore.WPF.Commands;
    using WelmeLio.ApplicationCore.WPF.Helper;
    using WelmeLio.ApplicationCore.WPF.Interfaces;
    using WelmeLio.ApplicationCore.WPF.ViewModel;
    using WelmeLio.Core.Architecture.EntityRelationship;
    using WelmeLio.Core.Collections.Events;
    using WelmeLio.Core.Collections.Interfaces;
    using WelmeLio.Core.MVVM.Helper;
    using WelmeLio.Core.MVVM.Interface.DragDrop;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
    using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
    using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using DataEdit.WPFGUI.ViewWindow.EditCleaner;
    using DataEdit.WPFGUI.ViewWindow.EditCleaner.Parameters;
    using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;

    public abstract partial class WindowMainBaseModel : BaseWindowViewModel, IPageContainer, IDropable
    {
        #region Edit Cleaner

        /// <summary>
        /// Open the Data Cleaner Editor with the provided definition if it exists.
        /// </summary>
        /// <param name="cleanerHandle">The definition handle to open.</param>
        /// <returns>True if a new window was created.</returns>
        public bool DataCleaner_EditorOpen(OpenCleanerHandle cleanerHandle)
        {
            // With no shared parameters, no editor is open, so a new editor window is shown;
            // otherwise the open editor is activated and given the existing parameters, and the
            // cleanerHandle passed in is not applied in that case.
            if (_editParameters == null)
            {
                // The parameters object is held both here and by the editor view model, and
                // DataCleaner_Run is handed to it as a delegate when it is built.
                _editParameters = new EditCleanerParameters(DataCleaner_Run);
                _editParameters.CleanerHandle = cleanerHandle;
                // The initialiser lambda gives the new editor view model the shared parameters;
                // DataCleaner_EditorComplete runs when the window completes and resets
                // _editParameters, so the next call creates a window again.
                this.ViewManager.ShowView<WindowEditCleanerModel>(null, true,
                    (re) => { re.Parameters = _editParameters; },
                    DataCleaner_EditorComplete);

                return true;
            }
            else
            {
                // Same reference as before, so the editor keeps the handle it was opened with.
                this.ViewManager.ActivateView<WindowEditCleanerModel>((re) => { re.Parameters = _editParameters; });
                return false;
            }
        }

        /// <summary>
        /// Create a new cleaner definition and open the Data Cleaner Editor with it.
        /// </summary>
        /// <returns>True if a new window was created.</returns>
        public bool DataCleaner_EditorNew()
        {
            if (_editParameters == null)
            {
                // The resource service supplies OpenCleanerCache, which wraps the new rules into
                // the same kind of handle that DataCleaner_EditorOpen takes.
                IDataEditResourceService editResourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
                DataCleanRules cleanRules = DataCleanRules.CreateNew(true);
                CleanerCreation.InitialiseNew(cleanRules);
                // ResetChanges runs after InitialiseNew, so the reset covers the content that
                // initialisation added.
                cleanRules.ResetChanges();

                _editParameters = new EditCleanerParameters(DataCleaner_Run);
                _editParameters.CleanerHandle = editResourceService.OpenCleanerCache.Wrap(cleanRules);
                this.ViewManager.ShowView<WindowEditCleanerModel>(null, true,
                    (re) => { re.Parameters = _editParameters; },
                    DataCleaner_EditorComplete);
                return true;
            }
            else
            {
                // An open editor is reused rather than given a new definition, so a second call
                // while the editor is open creates no rules and returns false.
                this.ViewManager.ActivateView<WindowEditCleanerModel>((re) => { re.Parameters = _editParameters; });
                return false;
            }
        }

        /// <summary>
        /// Called when the Edit Cleaner window completes. Clears the shared parameters reference.
        /// </summary>
        private void DataCleaner_EditorComplete(WindowEditCleanerModel editRuleSetModel, bool? bResult)
        {
            // Clearing the reference is what makes DataCleaner_EditorVisible return false and lets
            // the Open and New methods show a fresh window.
            _editParameters = null;
        }

        /// <summary>
        /// Close the Data Cleaner Editor if it is open.
        /// </summary>
        /// <param name="silentClose">If true the close completes silently.</param>
        /// <returns>True if the editor was closed.</returns>
        public bool DataCleaner_EditorClose(bool silentClose)
        {
            // SilentClose is stored on the shared parameters, which the editor view model also
            // holds, before the close is requested; when no editor is open there is nothing to
            // set.
            if (_editParameters != null)
            {
                _editParameters.SilentClose = silentClose;
            }

            // True when CloseView reports at least one closed view. _editParameters is not reset
            // here; that waits for the completion callback.
            return this.ViewManager.CloseView<WindowEditCleanerModel>(this) > 0;
        }

        /// <summary>
        /// Some order on data cleaners are going to be executed from the data edit hub. Check if the editor is open and if not create one.
        /// </summary>
        /// <returns>The cleaner that is being edited, or used on the open program.</returns>
        public DataCleanRules DataCleaner_CheckEditor()
        {
            // When no editor is open, a new one is created with a fresh definition, so this call
            // can open a window as a side effect.
            if (_editParameters == null)
            {
                DataCleaner_EditorNew();
            }

            // Returns the cleaner of the open editor, whether it was already open or just created;
            // the null-conditional chain yields null if the handle or its cleaner is missing.
            return _editParameters?.CleanerHandle?.DataCleaner;
        }

        /// <summary>
        /// Is the Data Cleaner Editor open.
        /// </summary>
        /// <returns>True if the editor is open.</returns>
        public bool DataCleaner_EditorVisible()
        {
            return _editParameters != null;
        }

        #endregion

        /// <summary>
        /// Opens a root path in the navigation super panel and records it as a recent location.
        /// </summary>
        public void Location_Open(string rootPath)
        {
            // The panel type is switched first, so SuperPanelCurrent is the navigation panel
            // before the type check below.
            SuperPanelType = SuperPanelType.Navigation;
            if (this.SuperPanelCurrent is PanelNavigationModel panelLocation)
            {
                // The path goes into the recent locations list only when the panel reports that it
                // opened it.
                if (panelLocation.Location_Open(rootPath))
                {
                    MRUDocument_AddLocation(rootPath);
                }
            }
        }

        #region Page Methods

        /// <summary>
        /// Keeps at least one page open: with an empty collection a start page is added and
        /// selected using the index Add returns.
        /// </summary>
        public void DocumentPages_CheckStart()
        {
            if (_documentPages.Count == 0)
            {
                this.PageIndex = _documentPages.Add(new PageStartModel(this));
            }
        }

        /// <summary>
        /// Called before the Panel Type of the Main Panel is about to change.
        /// </summary>
        protected virtual void OnSubPanelChanging()
        {
        }

        /// <summary>
        /// Called when the Panel Type of the Main Panel has just changed.
        /// </summary>
        protected virtual void OnSubPanelChanged()
        {
        }

        /// <summary>
        /// Called when a page has been added for the document pages collection.
        /// </summary>
        /// <param name="page">The page added.</param>
        protected virtual void OnPageAdded(IPage page)
        {
        }

        /// <summary>
        /// Called when the Page Index is about to change.
        /// </summary>
        protected virtual void OnPageChanging()
        {
        }

        /// <summary>
        /// Called when the Page Index have just changed.
        /// </summary>
        protected virtual void OnPageChanged()
        {
        }

        /// <summary>
        /// Called when a page has been removed for the document pages collection.
        /// </summary>
        /// <param name="page">The page removed.</param>
        protected virtual void OnPageRemoved(IPage page)
        {
        }

        #endregion

        #region WindowBase Methods

        /// <summary>
        /// Each block tests a flag, clears it before doing the work, then refreshes, so many
        /// requests between two ticks collapse into one refresh, and a flag set again during the
        /// work is handled on the next tick.
        /// </summary>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            // Startup work runs once, on the first tick: external product initialisation, a
            // command refresh message sent to all receivers, and memory cleanup.
            if (_startUpCheck)
            {
                _startUpCheck = false;
                ApplicationInstance.Current.Services.Locate<IAppExternalProductService>().StartInitialise();
                ApplicationInstance.Current.Mediator.SendAll(this, () => new MsgRefreshCommands());
                this.AppEnvironment.StartMemoryCleanup();
            }

            // InvalidateRequerySuggested asks WPF to re-evaluate CanExecute on bound commands,
            // which updates the enabled state of the commands at the end of this file.
            if (_bUpdateMode)
            {
                _bUpdateMode = false;
                Document_UpdateMessage();
                Application_UpdateTitle();
                CommandManager.InvalidateRequerySuggested();
            }

            // Removes pages whose close is pending; when the app is closing, Exit runs only after
            // no data page still has ClosePending set.
            if (_checkPageState)
            {
                _checkPageState = false;

                DocumentPages_CheckClosePending();
                if (_closePending)
                {
                    // Pages still processing stay in the collection, so Exit waits for later
                    // ticks; removals raise CollectionChanged, which sets _checkPageState again
                    // and causes a further check.
                    if (!_documentPages.OfType<IPageData>().Any((page) => page.ClosePending))
                    {
                        _closePending = false;
                        CoreCommands.Exit.Execute(null, null);
                    }
                }
                else
                {
                    // Outside an app close, only the title is refreshed, since page count and
                    // changed state may differ after removals.
                    Application_UpdateTitle();
                }
            }

            // Progress updates refresh just the two row counts, a lighter set than the full status
            // refresh below.
            if (_updateProgress)
            {
                _updateProgress = false;
                RaisePropertyChanged(nameof(DocumentRows));
                RaisePropertyChanged(nameof(ViewRows));
            }

            // A full status refresh notifies every counter, selection and line mode property, then
            // starts a range summary on the current document, if any, and updates the title.
            if (_updateStatus)
            {
                _updateStatus = false;
                RaisePropertyChanged(nameof(DocumentColumns));
                RaisePropertyChanged(nameof(DocumentRows));
                RaisePropertyChanged(nameof(ViewColumns));
                RaisePropertyChanged(nameof(ViewRows));
                RaisePropertyChanged(nameof(Selection));
                RaisePropertyChanged(nameof(SelectionExcel));
                RaisePropertyChanged(nameof(SelectedCells));

                RaisePropertyChanged(nameof(LineMode_Single));
                RaisePropertyChanged(nameof(LineMode_Multi));
                RaisePropertyChanged(nameof(LineMode_Wrap));

                DocumentCurrent?.StartRangeSummary();
                Application_UpdateTitle();
            }

        }

        /// <summary>
        /// Reacts to any change in the page collection by flagging a page check for the next tick
        /// and notifying PageCount.
        /// </summary>
        private void _documentPages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _checkPageState = true;
            // Both nullable counts are reset to null on every collection change.
            _pageCount = null;
            _documentCount = null;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var page in e.NewItems.Cast<IPage>())
                    {
                        OnPageAdded(page);
                    }
                    // When the first page arrives in an empty collection, it is selected; for
                    // example, adding a start page to no pages gives Count 1 and PageIndex 0.
                    if (_documentPages.Count == 1)
                    {
                        this.PageIndex = 0;
                    }
                    break;

                // Only Add and Remove call the page hooks; Replace, Move and Reset actions still
                // set the flags and notify but call neither OnPageAdded nor OnPageRemoved.
                case NotifyCollectionChangedAction.Remove:
                    foreach (var page in e.OldItems.Cast<IPage>())
                    {
                        OnPageRemoved(page);
                    }
                    break;
            }

            // The window manager is optional here, so the check is skipped while it is null.
            _dataEditWindowManager?.CheckOpenWindows();
            RaisePropertyChanged(nameof(PageCount));
        }

        /// <summary>
        /// The profiles have a collection changed event. Update the ViewProfile structure as well.
        /// </summary>
        /// <param name="sender">The profile collection.</param>
        /// <param name="args">The event argument.</param>
        private void DataProfiles_CollectionChanged(IObservableCollectionIndexed<DataProfile> sender, CollectionChangeEventIndexedEventArgs<DataProfile> args)
        {
            // The whole view profile list is rebuilt from the full resource collection, keeping
            // only clipboard-enabled profiles, whatever change the event reports.
            _viewProfiles.Load(_dataEditResources.DataProfiles.Where(prof => prof.ClipboardEnable));
        }

        /// <summary>
        /// Update the application title with information from the current document.
        /// </summary>
        private void Application_UpdateTitle()
        {
            // Title example: three data pages, PageIndex 1 and current title Sales gives "2 of 3 -
            // 'Sales'". PageIndex counts every page, while pageCount counts only IPageData pages;
            // with no data pages the page part stays empty.
            string pageIndex = string.Empty;
            bool bChanged = false;
            int pageCount = _documentPages.Count((page) => page is IPageData);
            if (pageCount > 0)
            {
                int changedCount = _documentPages.OfType<IPageData>().Count((page) => page.Document_HasChanged());
                pageIndex = string.Format("{0} of {1} - '{2}'", PageIndex + 1, pageCount, PageCurrent?.TitleExpanded);
                // The changed marker is passed to the title helper when at least one data page
                // reports changes.
                bChanged = changedCount > 0;
            }
            InstanceTitle = TitleHelper.MakeApplicationTitle("Garridor Data Edit", pageIndex, bChanged);
        }

        /// <summary>
        /// Is there documents that have dirty profile changes. Ignore dirty document data.
        /// </summary>
        /// <returns>True if only profiles are dirty.</returns>
        private bool Document_DirtyProfile(out int changedCanSave, out int changedCannotSave)
        {
            // Counts changed data pages, split by whether they can save. Returns true only when
            // some can save and none cannot: 2 and 0 gives true, 2 and 1 gives false, 0 and 0
            // gives false.
            changedCanSave = 0;
            changedCannotSave = 0;

            foreach (IPageData page in _documentPages.OfType<IPageData>())
            {
                if (page.Document_HasChanged())
                {
                    if (page.Document_CanSave())
                    {
                        changedCanSave++;
                    }
                    else
                    {
                        changedCannotSave++;
                    }
                }
            }

            return changedCanSave > 0 && changedCannotSave == 0;
        }

        /// <summary>
        /// List any document items that have changed.
        /// </summary>
        /// <returns>List of documents with changes.</returns>
        private IEnumerable<IPageData> Document_DirtyPages()
        {
            // A lazy iterator, so the pages are re-tested each time the result is enumerated
            // rather than once when the method is called.
            foreach (IPageData page in _documentPages.OfType<IPageData>())
            {
                if (page.Document_HasChanged() && page.Document_CanSave())
                {
                    yield return page;
                }
            }
        }

        /// <summary>
        /// Confirm that a document has been checked if dirty, and offer the chance to save the document if it has.
        /// </summary>
        /// <returns>True if the document can close.</returns>
        private bool Document_ConfirmClose(IPageData documentPage)
        {
            // A null or unchanged page can close at once; the prompts below run only for a changed
            // page.
            bool bReturn = true;

            // The sub panel is closed before any prompt is shown.
            this.SubPanelType = SubPanelType.None;
            if (documentPage != null && documentPage.Document_HasChanged())
            {
                if (documentPage.Document_CanSave())
                {
                    // Yes, No and Cancel are offered: Yes saves, No closes without saving, Cancel
                    // keeps the page open.
                    MsgActionConfirmSingle msgConfirm = new MsgActionConfirmSingle() { Name = "Confirm Close", Message = "The current document has changed. Would you like to save it?", ShowCancel = true };
                    ApplicationInstance.Current.Mediator.SendOne(this, msgConfirm);

                    if (msgConfirm.Proceed)
                    {
                        documentPage.Document_Save(true);
                        // After Yes, false is returned whatever the save does, so this call never
                        // closes the page once a save has been started.
                        bReturn = false;
                    }
                    else
                    {
                        // No gives true, Cancel gives false.
                        bReturn = !msgConfirm.Cancelled;
                    }
                }
                else
                {
                    // A page that cannot save only gets a proceed-or-not warning with no Cancel;
                    // the result is Proceed itself, so declining keeps the page.
                    MsgActionConfirmSingle msgConfirm = new MsgActionConfirmSingle() { IconType = MessageIconType.Warning, Name = "Confirm Close", Message = "The current document has changed, but cannot save.\n\nWould you like to proceed and lose your changes?", ShowCancel = false };
                    ApplicationInstance.Current.Mediator.SendOne(this, msgConfirm);
                    bReturn = msgConfirm.Proceed;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Confirm that a the list of documents are closing, and need to be checked if dirty and give the options of saving them.
        /// </summary>
        /// <param name="documentPages">List of pages to check.</param>
        /// <param name="appClosing">Close the app if user proceeds.</param>
        /// <returns>True if the documents are clear to close.</returns>
        private bool Document_ConfirmCloseAll(List<IPageDocument> documentPages, bool appClosing)
        {
            // Changed pages are split into those that can save and those that cannot; a null list
            // skips both prompts and goes straight to the close-pending check.
            bool bReturn = true;

            this.SubPanelType = SubPanelType.None;
            if (documentPages != null)
            {
                List<IPageDocument> dirtyPages = documentPages.Where((page) => page.Document_HasChanged() && page.Document_CanSave()).ToList();
                List<IPageDocument> dirtyPagesStop = documentPages.Where((page) => page.Document_HasChanged() && !page.Document_CanSave()).ToList();

                // The warning for pages that cannot save comes first, and declining it returns
                // false at once, before the save prompt is shown.
                if (dirtyPagesStop.Count > 0)
                {
                    MsgActionConfirmMultiple msgConfirm = new MsgActionConfirmMultiple()
                    {
                        IconType = MessageIconType.Warning,
                        Name = "Confirm Close",
                        Message = "The following document(s) have changed, but some cannot save.\n\nWould you like to proceed and lose your changes?",
                        Items = dirtyPagesStop.Select((page) => page.Title).ToList(),
                        ShowCancel = false
                    };
                    ApplicationInstance.Current.Mediator.SendOne(this, msgConfirm);
                    if (!msgConfirm.Proceed)
                    {
                        return false;
                    }
                }

                // Example: A changed and saveable, B changed and not saveable, C unchanged: the
                // warning lists B and, if accepted, the save prompt lists A; C appears in neither.
                if (dirtyPages.Count > 0)
                {
                    MsgActionConfirmMultiple msgConfirm = new MsgActionConfirmMultiple()
                    {
                        Name = "Confirm Close",
                        Message = "The following document(s) have changed. Would you like to save them?",
                        Items = dirtyPages.Select((page) => page.Title).ToList(),
                        ShowCancel = true
                    };
                    ApplicationInstance.Current.Mediator.SendOne(this, msgConfirm);

                    if (msgConfirm.Proceed)
                    {
                        // Pages are saved in order and the loop stops at the first failed save,
                        // which returns false; pages after it are left unsaved.
                        foreach (IPageDocument page in dirtyPages)
                        {
                            bReturn = page.Document_Save(true);
                            if (!bReturn)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // No gives true without saving, Cancel gives false.
                        bReturn = !msgConfirm.Cancelled;
                    }
                }
            }

            if (bReturn && appClosing)
            {
                // When the app is closing and a page still has ClosePending set, the close is
                // deferred: _closePending is set and false returned, and the timer tick later runs
                // Exit once those pages are gone.
                if (_documentPages.Any((page) => page.ClosePending))
                {
                    _closePending = true;
                    bReturn = false;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Find an open document
        /// </summary>
        /// <param name="fileName">File name to search for.</param>
        /// <returns>The index if found, or -1 if not.</returns>
        internal int Document_Find<TPage>(string fileName) where TPage : class, IPageData
        {
            // Null or empty names never match. Names compare ordinal and case-insensitive, only
            // pages of type TPage are checked, and the first match's index in the whole collection
            // is returned.
            if (string.IsNullOrEmpty(fileName)) { return -1; }

            for (int i = 0; i < _documentPages.Count; i++)
            {
                IPageData documentPage = _documentPages[i] as TPage;
                if (documentPage != null && string.Equals(fileName, documentPage.FileName, StringComparison.OrdinalIgnoreCase)) { return i; }
            }

            return -1;
        }

        /// <summary>
        /// Find an open document
        /// </summary>
        /// <param name="page">Page to search for.</param>
        /// <returns>The index if found, or -1 if not.</returns>
        internal int Document_Find<TPage>(TPage page) where TPage : class, IPage
        {
            // Matching is by reference, not equality, so an equal but separate page object is not
            // found.
            if (page == null) { return -1; }

            for (int i = 0; i < _documentPages.Count; i++)
            {
                TPage current = _documentPages[i] as TPage;
                if (object.ReferenceEquals(current, page))
                { return i; }
            }

            return -1;
        }

        private void Document_UpdateMessage()
        {
            // The message stays empty unless the current document's table is over the license
            // service's row limit; it is passed to Document_ShowMessage either way.
            string errorMessage = string.Empty;
            IPageData pageData = this.DocumentCurrent;
            if (pageData != null && ActionHelper.LocalLicenseService.IsOverRowLimit(pageData.DataDocument.DocumentTable))
            {
                errorMessage = $"Garridor Data Edit LITE cannot save more than {ActionHelper.LocalLicenseService.MaximumLitRows} rows. Save has been disabled.\nGet Garridor Data Edit PRO for full usage.";
            }

             DocumentFileMacros.Document_ShowMessage(ViewManager, this, errorMessage);
        }

        private void DocumentPages_CheckClosePending()
        {
            // The index only moves on when nothing is removed, because RemoveAt shifts later pages
            // down. Example: two pending pages at 0 and 1: page 0 is removed, the second moves to
            // index 0 and is checked on the next pass.
            int index = 0;
            while (index < _documentPages.Count)
            {
                if (_documentPages[index] is IPageData pageData)
                {
                    if (pageData.ClosePending && !pageData.IsProcessing)
                    {
                        // Document_Close runs before the page leaves the collection; the removal
                        // then raises CollectionChanged and its page hooks.
                        pageData.Document_Close();
                        _documentPages.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }
                }
                else
                {
                    index++;
                }
            }
        }

        private PageStartModel DocumentPages_CreateStart()
        {
            // The sub panel is cleared before the start page is made, and the page is returned but
            // not added to the collection here.
            this.SubPanelCurrent = null;
            return new PageStartModel(this);
        }

        #endregion

        #region MRUEntries Methods

        private void MRUDocument_AddLocation(string fileName)
        {
            // The lists are loaded from the resources on first use, so the add methods work even
            // if nothing loaded them before.
            MRUEntries_Load();
            _mruDocumentLocations.AddEntry(fileName);
            RaisePropertyChanged(nameof(DocumentMRULocations));
        }

        private void MRUDocument_AddFile(string fileName)
        {
            MRUEntries_Load();
            _mruDocumentFiles.AddEntry(fileName);
            RaisePropertyChanged(nameof(DocumentMRUFiles));
        }

        private void MRUEntries_Load()
        {
            // Only the document list is tested, since both references are assigned together.
            if (_mruDocumentFiles == null)
            {
                _mruDocumentLocations = _dataEditResources.MRUFilesLocation;
                _mruDocumentFiles = _dataEditResources.MRUFilesDocument;
            }
        }

        #endregion

        #region Edit Commands

        /// <summary>
        /// Cut Command
        /// </summary>
        public ICommand CommandCut
        {
            // Every command below follows this pattern: built once on first read and cached, so
            // every binding gets the same instance; the second method passed to RelayCommand
            // supplies the enabled state.
            get
            {
                if (_cmdCut == null)
                {
                    _cmdCut = new RelayCommand(ActionCut, ActionCanCut);
                }

                return _cmdCut;
            }
        }

        /// <summary>
        /// Copy Command
        /// </summary>
        public ICommand CommandCopy
        {
            // Copy and the other copy variants below each pair their own handler with a matching
            // ActionCan method, so a format can be disabled on its own.
            get
            {
                if (_cmdCopy == null)
                {
                    _cmdCopy = new RelayCommand(ActionCopy, ActionCanCopy);
                }

                return _cmdCopy;
            }
        }

        /// <summary>
        /// Copy HTML Command
        /// </summary>
        public ICommand CommandCopyHTML
        {
            get
            {
                if (_cmdCopyHTML == null)
                {
                    _cmdCopyHTML = new RelayCommand(ActionCopyHTML, ActionCanCopyHTML);
                }

                return _cmdCopyHTML;
            }
        }

        /// <summary>
        /// Copy Markdown Command.
        /// </summary>
        public ICommand CommandCopyMarkdown
        {
            get
            {
                if (_cmdCopyMarkdown == null)
                {
                    _cmdCopyMarkdown = new RelayCommand(ActionCopyMarkdown, ActionCanCopyMarkdown);
                }

                return _cmdCopyMarkdown;
            }
        }

        /// <summary>
        /// Copy Column Names Command.
        /// </summary>
        public ICommand CommandCopyColumnNames
        {
            get
            {
                if (_cmdCopyColumnNames == null)
                {
                    _cmdCopyColumnNames = new RelayCommand(ActionCopyColumnNames, ActionCanCopyColumnNames);
                }

                return _cmdCopyColumnNames;
            }
        }

        /// <summary>
        /// Copy Column Name List Command.
        /// </summary>
        public ICommand CommandCopyColumnNameList
        {
            get
            {
                if (_cmdCopyColumnNameList == null)
                {
                    _cmdCopyColumnNameList = new RelayCommand(ActionCopyColumnNameList, ActionCanCopyColumnNameList);
                }

                return _cmdCopyColumnNameList;
            }
        }

        /// <summary>
        /// Copy Command with other format
        /// </summary>
        public ICommand CommandCopyOther
        {
            get
            {
                if (_cmdCopyOther == null)
                {
                    _cmdCopyOther = new RelayCommand(ActionCopyOther, ActionCanCopyOther);
                }

                return _cmdCopyOther;
            }
        }

        /// <summary>
        /// Paste Command
        /// </summary>
        public ICommand CommandPaste
        {
            // Paste is enabled by ActionCanPaste, which is re-queried when the timer tick calls
            // InvalidateRequerySuggested.
            get
            {
                if (_cmdPaste == null)
                {
                    _cmdPaste = new RelayCommand(ActionPaste, ActionCanPaste);
                }

                return _cmdPaste;
            }
        }

        /// <summary>
        /// Delete Command
        /// </summary>
        public ICommand CommandDelete
        {
            get
            {
                if (_cmdDelete == null)
                {
                    // Delete uses the same lazy caching; the backing field stays null until the
                    // command is first read.
                    _cmdDelete = new RelayCommand(ActionDelete, ActionCanDelete);
                }

                return _cmdDelete;
            }
        }

        /// <summary>
        /// Column field show Command
        /// </summary>
        public ICommand CommandColumnsShow
        {
            get
            {
                if (_cmdColumnsShow == null)
                {
                    _cmdColumnsShow = new RelayCommand(ActionColumnsShow, ActionCanColumnsShow);
                }

                return _cmdColumnsShow;
            }
        }

        /// <summary>
        /// Column field Move View Command
        /// </summary>
        public ICommand CommandColumnsViewMoveView
        {
            // This property is named CommandColumnsViewMoveView but caches into
            // _cmdColumnsMoveView with the ActionColumnsMoveView pair.
            get
            {
                if (_cmdColumnsMoveView == null)
                {
                    _cmdColumnsMoveView = new RelayCommand(ActionColumnsMoveView, ActionCanColumnsMoveView);
                }

                return _cmdColumnsMoveView;
            }
        }

        /// <summary>
        /// Column field Freeze Command
        /// </summary>
        public ICommand CommandColumnFreeze
        {
            get
            {
                if (_cmdColumnFreeze == null)
                {
                    _cmdColumnFreeze = new RelayCommand(ActionColumnFreeze, ActionCanColumnFreeze);
                }

                return _cmdColumnFreeze;
            }
        }

        /// <summary>
        /// Column field Unfreeze Command
        /// </summary>
        public ICommand CommandColumnsUnfreeze
        {
            get
            {
                if (_cmdColumnsUnfreeze == null)
                {
                    _cmdColumnsUnfreeze = new RelayCommand(ActionColumnsUnfreeze, ActionCanColumnsUnfreeze);
                }

                return _cmdColumnsUnfreeze;
            }
        }

        /// <summary>
        /// Column field Sort Command
        /// </summary>
        public ICommand CommandColumnsSort
        {
            get
            {
                if (_cmdColumnsSort == null)
                {
                    _cmdColumnsSort = new RelayCommand(ActionColumnsSort, ActionCanColumnsSort);
                }

                return _cmdColumnsSort;
            }
        }

        /// <summary>
        /// Hide Empty Column Command
        /// </summary>
        public ICommand CommandColumnsViewHideEmpty
        {
            // Hide-empty caches into _cmdColumnsViewHideEmpty with its own enabled check.
            get
            {
                if (_cmdColumnsViewHideEmpty == null)
                {
                    _cmdColumnsViewHideEmpty = new RelayCommand(ActionColumnsViewHideEmpty, ActionCanColumnsViewHideEmpty);
                }

                return _cmdColumnsViewHideEmpty;
            }
        }

        /// <summary>
        /// Column field Reset Command
        /// </summary>
        public ICommand CommandColumnsReset
        {
            get
            {
                if (_cmdColumnsReset == null)
                {
                    _cmdColumnsReset = new RelayCommand(ActionColumnsReset, ActionCanColumnsReset);
                }

                return _cmdColumnsReset;
            }
        }

        /// <summary>
        /// Column Width AutoSize Command
        /// </summary>
        public ICommand CommandAutoSizeColumnWidth
        {
            get
            {
                if (_cmdAutoSizeColumnWidth == null)
                {
                    _cmdAutoSizeColumnWidth = new RelayCommand(ActionAutoSizeColumnWidth, ActionCanAutoSizeColumnWidth);
                }

                return _cmdAutoSizeColumnWidth;
            }
        }

        /// <summary>
        /// Column field Edit Schema Command
        /// </summary>
        public ICommand CommandColumnsEditSchema
        {
            get
            {
                if (_cmdColumnsEditSchema == null)
                {
                    _cmdColumnsEditSchema = new RelayCommand(ActionColumnsEditSchema, ActionCanColumnsEditSchema);
                }

                return _cmdColumnsEditSchema;
            }
        }

        /// <summary>
        /// Column field Detect Type Command
        /// </summary>
        public ICommand CommandColumnsDetectType
        {
            get
            {
                if (_cmdColumnsDetectType == null)
                {
                    // The last column command, detect type, is built the same way as all others:
                    // ActionColumnsDetectType runs it and ActionCanColumnsDetectType decides
                    // whether it is enabled.
                    _cmdColumnsDetectType = new RelayCommand(ActionColumnsDetectType, ActionCanColumnsDetectType);
                }

                return _cmdColumnsDetectType;
            }
        }

        #endregion
    }
}
