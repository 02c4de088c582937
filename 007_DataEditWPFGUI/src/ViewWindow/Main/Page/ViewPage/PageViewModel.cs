using System;
using System.Windows.Threading;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Manager;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using WelmeLio.Core.MVVM.ViewModel;


namespace DataEdit.WPFGUI.ViewWindow.Main.Page.ViewPage
{
    /// <summary>
    /// Page model for one open view. Almost every member forwards to the document page taken from
    /// that view, so the members that read _documentPage throw once the view is null or disposed.
    /// </summary>
    public class PageViewModel : BaseComponentViewModel, IPageView
    {
        /* Property to store identifier name for the instance. */
        private string          _strInstanceTitle = "New Document";
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
        private bool                     _updateStatus = true;

        /* Page properties */
        private IPageDocument               _documentPage;
        private IDocumentView                 _viewCurrent;
        private AnalysisManager              _analysisManager;

        public PageViewModel(IDocumentView viewCurrent)
            : base(viewCurrent)
        {
            /* Page View */
            this._viewCurrent = viewCurrent;
            // The null-conditional only covers a null view. RefreshSettings on the next step still
            // dereferences _documentPage, so a null view fails during construction.
            this._documentPage = _viewCurrent?.DocumentPage;

            // Configure Document
            RefreshSettings();

            // The designer has no dispatcher-driven status refresh, so the timer is only wired at
            // run time.
            if (!EnvironmentHelper.InDesignMode())
            {
                this._timerUpdate.Tick += this._timerUpdate_Tick;
                // At 100 ms the status can be refreshed at most ten times a second while the timer
                // runs.
                this._timerUpdate.Interval = TimeSpan.FromMilliseconds(100);
                // The timer starts disabled and nothing here enables it. Ticks only happen once
                // IsEnabled is set elsewhere.
                this._timerUpdate.IsEnabled = false;
            }

            // Analysis manager
            this._analysisManager = new AnalysisManager();
        }

        /// <summary>
        /// Teardown order: the analysis manager first, then the timer, then the view, then the base
        /// object.
        /// </summary>
        protected override void DisposeObject()
        {
            if (_analysisManager != null) 
            {
                _analysisManager.Dispose(); 
                // Clearing the field makes a second dispose skip this block.
                _analysisManager = null;
            }


            if (!EnvironmentHelper.InDesignMode())
            {
                // Detaching the handler stops a late tick from calling into a view that is about
                // to be disposed.
                this._timerUpdate.Tick -= this._timerUpdate_Tick;
                this._timerUpdate.IsEnabled = false;
            }

            if (_viewCurrent != null)
            {
                // This page model owns the view passed to the constructor and disposes it here.
                _viewCurrent.Dispose();
                _viewCurrent = null;
                _documentPage = null;
            }

            this._viewCurrent = null;
            // _viewCurrent was just set to null, so this always leaves _documentPage null.
            this._documentPage = _viewCurrent?.DocumentPage;
            base.DisposeObject();
        }

        protected override void OnParentModelChanging()
        {
            // Unregister from the old parent's mediator before the parent changes, so messages
            // from the old scope stop arriving.
            ScopedMediator?.UnRegister(this);
            base.OnParentModelChanging();
        }

        protected override void OnParentModelChanged()
        {
            // Register with the new parent's mediator once the parent is set. This pairs with the
            // unregister in OnParentModelChanging.
            ScopedMediator?.Register<MsgSubPanelChange>(this, SubPanelChanged_Handler);
            base.OnParentModelChanged();
        }

        private bool SubPanelChanged_Handler(object sender, MsgSubPanelChange message)
        {
            switch (message.Change)
            {
                // A change is accepted but no work is done for it.
                case ChangeType.Changed:
                    
                    break;
            }

            // The handler returns true for every message, including ones it ignores.
            return true;
        }

        public IPageContainer DocumentContainer
        {
            get { return _viewCurrent?.DocumentContainer; }
        }

        public IDocumentView ViewCurrent
        {
            get { return _viewCurrent; }
        }

        public bool IsDocumentPage
        {
            // Always false, even though most members forward to a document page.
            get { return false; }
        }

        /// <summary>
        /// Return the title for the window, this is auto generated from the current status of the inner document.
        /// </summary>
        public string Title
        {
            // Unlike the other members, this reads through ViewCurrent rather than the cached
            // page, and throws if the view is null.
            get { return ViewCurrent.DocumentView.TypeName; }
        }

        /// <summary>
        /// More verbose than title, includes the customer name.
        /// </summary>
        public string TitleExpanded
        {
            get { return ViewCurrent.DocumentView.DisplayName; }
        }

        /// <summary>
        /// Returns the business name associated with the document. This will match
        /// the filename for database searching and uniqueness unless the name has 
        /// been changed.
        /// </summary>
        public string Name
        {
            get { return _documentPage.Name; }
        }

        /// <summary>
        /// Filename will be the same as the Name unless the document has been saved to another name.
        /// </summary>
        public string FileName
        {
            get { return _documentPage.FileName; }
        }

        public bool ShowClose
        {
            get { return true; }
        }

        public StorageState? StorageStatus
        {
            // Always reports None; the document page's storage state is not consulted.
            get { return StorageState.None; }
        }

        public bool DocumentLocked
        {
            get { return _documentPage.DocumentLocked; }
        }

        public bool ReadOnlyUser
        {
            get { return _documentPage.ReadOnlyUser; }
            // The setter discards the value. The read-only state only comes from the document
            // page.
            set {  }
        }

        public bool ClosePending
        {
            get { return _documentPage.ClosePending; }
        }

        public DataDocument DataDocument
        {
            get { return _documentPage.DataDocument; }
        }

        public Background Processor
        {
            get { return _documentPage.Processor; }
        }

        public bool IsProcessing
        {
            get { return _documentPage.IsProcessing; }
        }

        public IAnalysisManager AnalysisManager
        {
            get { return _documentPage.AnalysisManager; }
        }

        /// <summary>
        /// Plain stored value; it is not forwarded to the document page.
        /// </summary>
        public BlockPanelType BlockPanel { get; set; }

        // View Sets
        public DocumentViewModelCollection Views
        {
            get { return _documentPage.Views; }
        }

        public int ViewIndex
        {
            get { return _documentPage.ViewIndex; }
            // The setter writes straight through, so the document page decides how an out-of-range
            // index is handled.
            set { _documentPage.ViewIndex = value; }
        }

        /// <summary>
        /// Return The Action Context (Evaluated One Once)
        /// </summary>
        public ActionContext ActionContext
        {
            get { return _documentPage.ActionContext; }
        }


        /// <summary>
        /// Return The Font Info Associated With the main grid.
        /// </summary>
        public FontInfo GridMainFontInfo
        {
            get { return _documentPage.GridMainFontInfo; }
        }

        public FontInfo CellEditFontInfo
        {
            // Returns the main grid font. The cell editor shares the same FontInfo as the grid.
            get { return _documentPage.GridMainFontInfo; }
        }

        public BoundCollection<IDocumentView> FilterViews
        {
            get { return _documentPage.FilterViews; }
        }

        public BoundCollection<IDocumentView> ConstructViews
        {
            get { return _documentPage.ConstructViews; }
        }

        public BoundCollection<IDocumentView> OtherViews
        {
            get { return _documentPage.OtherViews; }
        }

        /// <summary>
        /// Activation needs no work at this level.
        /// </summary>
        public void PageActivated()
        {
        }

        /// <summary>
        /// Screen Refresh Called From Within Document
        /// </summary>
        public void UpdateTitle()
        {
            // Do Nothing As The Main Document Class Will Be Calling The UpdateTitleEvent When We Start.
        }

        // Read Only Status
        public void UpdateReadOnly()
        {
        }

        /// <summary>
        /// Empty. Status is refreshed by the timer through ViewCurrent.UpdateStatus instead.
        /// </summary>
        public void UpdateStatus()
        {
        }

        /// <summary>
        /// Respond to navigation changes in the WebBrowser
        /// </summary>
        /// <param name="path"></param>
        public void OnNavigation(string path)
        {
            this._documentPage.OnNavigation(path);
        }

        /// <summary>
        /// Generate a data view of the selected type from the source data.
        /// </summary>
        /// <param name="viewType"></param>
        public int CreateDataView(DataViewType viewType, ViewSetRecordShared viewRecord)
        {
            return this._documentPage.CreateDataView(viewType, viewRecord);
        }

        /// <summary>
        /// Show the data view of the selected type.
        /// </summary>
        /// <param name="viewType"></param>
        public int ShowDataView(DataViewType viewType, ViewSetRecordShared viewRecord)
        {
            return this._documentPage.ShowDataView(viewType, viewRecord);
        }

        /// <summary>
        /// Return if the document view type can be shown in the data view.
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public bool CanShowDataView(DataViewType viewType)
        {
            return this._documentPage.CanShowDataView(viewType);
        }

        /// <summary>
        /// Show the filtered view.
        /// </summary>
        /// <param name="documentSource"></param>
        /// <param name="filter"></param>
        public int ShowFilterView(IDataView documentSource, Filter_Root filter)
        {
            return this._documentPage.ShowFilterView(documentSource, filter);
        }

        /// <summary>
        /// Creates a copy of the current document
        /// </summary>
        public void CopyDataView()
        {
            this._documentPage.CopyDataView();
        }

        /// <summary>
        /// Can the current view be copied.
        /// </summary>
        /// <returns></returns>
        public bool CanCopyDataView()
        {
            return this._documentPage.CanCopyDataView();
        }

        /// <summary>
        /// Close the data view specified.
        /// </summary>
        /// <param name="viewIndex"></param>
        public void CloseDataView(int viewIndex)
        {
            this._documentPage.CloseDataView(viewIndex);
        }

        /// <summary>
        /// The the user choose a document set to open and open a document
        /// </summary>
        /// <returns></returns>
        public int ViewSet_Load()
        {
            return this._documentPage.ViewSet_Load();
        }

        /// <summary>
        /// Open a specific document set for the current document
        /// </summary>
        /// <param name="fileNames"></param>
        /// <returns></returns>
        public int ViewSet_Open(string[] fileNames)
        {
            return this._documentPage.ViewSet_Open(fileNames);
        }

        /// <summary>
        /// Save the views to a dv file.
        /// </summary>
        /// <returns></returns>
        public bool ViewSet_Save()
        {
            return this._documentPage.ViewSet_Save();
        }

        /// <summary>
        /// Indicated if the view set can be saved
        /// </summary>
        /// <returns></returns>
        public bool ViewSet_CanSave()
        {
            return this._documentPage.ViewSet_CanSave();
        }
        
        /// <summary>
        /// Specifies the default panel to show when application first starts.
        /// Grid, Summary, Histogram, Totals, Text etc.
        /// </summary>
        /// <param name="viewType"></param>
        public void ShowActivityPanel(ActivityPanelType viewType)
        {
            this._documentPage.ShowActivityPanel(viewType);
        }

        /// <summary>
        /// Returns if a particular type of activity panel can be created.
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public bool CanShowActivityPanel(ActivityPanelType viewType)
        {
            return this._documentPage.CanShowActivityPanel(viewType);
        }

        /// <summary>
        /// Close the active activity panel.
        /// </summary>
        public void CloseActivityPanel()
        {
            this._documentPage.CloseActivityPanel();
        }

        /// <summary>
        /// Can the active activity panel be closed.
        /// </summary>
        /// <returns></returns>
        public bool CanCloseActivityPanel()
        {
            return this._documentPage.CanCloseActivityPanel();
        }

        /// <summary>
        /// Turn the popup form displaying message history on and off.
        /// </summary>
        public void ShowMessageHistoryPopup(bool visible)
        {
            this._documentPage.ShowMessageHistoryPopup(visible);
        }

        /// <summary>
        /// Turn the popup form displaying the document summary information on or off.
        /// </summary>
        public void ShowDocumentSummaryPopup(bool visible)
        {
            this._documentPage.ShowDocumentSummaryPopup(visible);
        }

        /// <summary>
        /// Turn the popup form displaying the range summary information on or off
        /// for text.
        /// </summary>
        public void ShowRangeSummaryTextPopup(bool visible)
        {
            this._documentPage.ShowRangeSummaryTextPopup(visible);
        }

        /// <summary>
        /// Turn the popup form displaying the range summary information on or off
        /// for numbers.
        /// </summary>
        public void ShowRangeSummaryNumbersPopup(bool visible)
        {
            this._documentPage.ShowRangeSummaryNumbersPopup(visible);
        }

        /// <summary>
        /// Write a message to the action message history.
        /// </summary>
        /// <param name="typeSource"></param>
        /// <param name="message"></param>
        /// <param name="messageLevel"></param>
        public void ShowNotification(Type typeSource, string message, MessageLevel messageLevel)
        {
            this._documentPage.ShowNotification(typeSource, message, messageLevel); 
        }

        /// <summary>
        /// Write a message to the action message history.
        /// </summary>
        /// <param name="uniqueTag"></param>
        /// <param name="message"></param>
        public void ShowNotification(string uniqueTag, string message)
        {
            this._documentPage.ShowNotification(uniqueTag, message);
        }

        /// <summary>
        /// Decide if a document save operation can be performed
        /// </summary>
        /// <returns></returns>
        public bool Document_CanSave()
        {
            return _documentPage.Document_CanSave();
        }

        /// <summary>
        /// Can the document be saved using a file name
        /// </summary>
        /// <returns></returns>
        public bool Document_CanSaveAs()
        {
            return _documentPage.Document_CanSaveAs();
        }

        /// <summary>
        /// Can the view be saved as a new document
        /// </summary>
        /// <returns></returns>
        public bool Document_CanSaveViewAs()
        {
            return _documentPage.Document_CanSaveViewAs();
        }

        public bool Document_HasChanged()
        {
            return this._documentPage.Document_HasChanged();
        }

        public bool Document_Save(bool closeOnComplete)
        {
            return this._documentPage.Document_Save(closeOnComplete);
        }

        public bool Document_SaveNow()
        {
            return this._documentPage.Document_SaveNow();
        }

        /// <summary>
        /// Perform a document save using a filename.
        /// </summary>
        /// <returns></returns>
        public bool Document_SaveAs()
        {
            return this._documentPage.Document_SaveAs();
        }

        public bool Document_SaveViewAs()
        {
            return this._documentPage.Document_SaveViewAs();
        }

        public bool Document_SaveViewAs(IReportSource tableSave)
        {
            return this._documentPage.Document_SaveViewAs(tableSave);
        }

        public void Document_Reload()
        {
            this._documentPage.Document_Reload();
        }

        public void Document_Refresh()
        {
            this._documentPage.Document_Refresh();
        }

        public void Document_Import(IAdapter adapter, int?[] columnMappings)
        {
            this._documentPage.Document_Import(adapter, columnMappings);
        }

        /// <summary>
        /// Export the document to excel.
        /// </summary>
        /// <param name="all"></param>
        /// <returns></returns>
        public bool Document_ExportExcel(bool all)
        {
            return _documentPage.Document_ExportExcel(all);
        }

        public void Document_Close()
        {
            this._documentPage.Document_Close();
        }

        #region Events

        /// <summary>
        /// Perform required work just after the document is created
        /// </summary>
        public void Document_AfterCreate()
        {
            this._documentPage.Document_AfterCreate();
        }
        #endregion
        #region Printing

             
        public void Document_Print()
        {
            this._documentPage.Document_Print();
        }

        #endregion

        public void StartRangeSummary()
        {
            this._documentPage.StartRangeSummary();
        }

        public void StartCommandAction<TCommand>(TCommand commandAction, object objParams) where TCommand : ICommandActionAsync
        {
            this._documentPage.StartCommandAction(commandAction, objParams);
        }

        public void ProcessCommandAction(ICommandAction commandAction, object objParams)
        {
            this._documentPage.ProcessCommandAction(commandAction, objParams);
        }

        /// <summary>
        /// Refresh Document Setting
        /// </summary>
        public void RefreshSettings()
        {
            this._documentPage.RefreshSettings();
        }

        #region Timer

        /// <summary>
        /// Runs on the dispatcher thread, so the flag is only read and written from there.
        /// </summary>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            if (_updateStatus)
            {
                // One-shot: the flag is cleared before updating and nothing here sets it again.
                // Only the first tick after construction refreshes the status; later ticks do
                // nothing.
                _updateStatus = false;

                // The null check covers ticks that arrive after dispose has cleared the view.
                ViewCurrent?.UpdateStatus();
            }
        }

        #endregion
    }
}
