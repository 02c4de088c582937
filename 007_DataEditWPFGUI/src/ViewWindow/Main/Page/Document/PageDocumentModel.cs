/*
 * Keeps one open document's page consistent across loads, saves, commands and moves between
 * windows. Views sit in one indexed list, in tab order with the main view at index 0, and are
 * mirrored by type into the filter, construct and other lists the window binds to. Long work
 * (loading, saving, async commands) runs on a private background processor. Completions are
 * marshalled back to the WPF dispatcher, a processing counter blocks saves and new views
 * meanwhile, and each tracker joins the notifications so Document_Close can cancel it. A changed
 * flag, set by commands and engine changes and cleared by a load or save, drives the '*' in the
 * title.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataEdit.Engine.Actions.AsyncExchange;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Edit;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Shared.CellStream;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Model;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Manager;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.Events;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.ActionView.Exchange;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Document;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using DataEdit.WPFGUI.ViewWindow.Main.Events;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Notification.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;
using DataEdit.WPFGUI.ViewWindow.PrintPreview;
using DataEdit.WPFGUI.ViewWindow.PrintPreview.Params;
using DataEdit.WPFGUI.ViewWindow.ViewSetSelect;
using DataEdit.WPFGUI.ViewWindow.ViewSetSelect.Params;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document
{
    /// <summary>
    /// The page of one open document. It owns the document, its grid views (the main view first,
    /// then the derived views), the background processor of its actions, and runs every command
    /// of the window on the current view: <see cref="ProcessCommandAction"/> executes an engine
    /// command against the document and the current view and records its undo capture, while
    /// <see cref="StartCommandAction{TCommand}"/> runs the long part of a command in the
    /// background first. Open, save, print and the view sets of the document land here.
    /// </summary>
    public class PageDocumentModel : BaseComponentViewModel, IPageDocument
    {
        #region Fields

        /// <summary>
        /// Created with the page and disposed with it; loads, saves and async commands are started
        /// on it.
        /// </summary>
        private readonly Background _processor = Background.CreatePrivate(System.Threading.ThreadPriority.Normal, 1);
        /// <summary>
        /// Index order is tab order. SetDocument adds the main view first, so index 0 holds the
        /// main view while the document lives, and CloseDataView refuses to close it.
        /// </summary>
        private readonly DocumentViewModelCollection _views = new DocumentViewModelCollection();
        /// <summary>
        /// The three type lists hold the same view objects as _views, sorted in AddViewModel, and
        /// the main view is in none of them. Removing a view must touch every list, as
        /// CloseDataView and Document_Reload do.
        /// </summary>
        private readonly BoundCollection<IDocumentView> _filterViews = new BoundCollection<IDocumentView>();
        private readonly BoundCollection<IDocumentView> _constructViews = new BoundCollection<IDocumentView>();
        private readonly BoundCollection<IDocumentView> _otherViews = new BoundCollection<IDocumentView>();
        private readonly NotificationCollection _notifications = new NotificationCollection();
        private readonly NotificationHistory _notificationHistory = new NotificationHistory();
        private readonly Popup_MessageHistoryModel _popupMessageHistory;
        /// <summary>
        /// A one-shot timer: UpdateStatus enables it and each tick disables it, so several status
        /// requests within 100 ms become a single refresh.
        /// </summary>
        private readonly DispatcherTimer _timerStatus = new DispatcherTimer();

        private DataDocument _dataDocument;
        private AnalysisManager _analysisManager = new AnalysisManager();
        /// <summary>
        /// Stays -1 until the first valid ViewIndex assignment (Document_AfterCreate sets 0), and
        /// ViewCurrent is null while it is out of range.
        /// </summary>
        private int _viewIndex = -1;
        private bool _readOnlyUser;
        /// <summary>
        /// _closePending is set by Document_Close. _closeOnSaved is set by a save that should close
        /// the page and is cleared when that save finishes or fails. ClosePending reports either.
        /// </summary>
        private bool _closePending;
        private bool _closeOnSaved;
        /// <summary>
        /// A count rather than a flag, because a load, a save and async commands can overlap.
        /// IsProcessing is true while any of them is running.
        /// </summary>
        private int _processingCount;
        /// <summary>
        /// Drives the '*' in Title. SetChanged sets it, and only a completed load or SetSaved
        /// clears it.
        /// </summary>
        private bool _changedSinceSave;
        private BlockPanelType _blockPanel;
        private FontInfo _gridMainFontInfo;
        private FontInfo _cellEditFontInfo;
        private bool _showDocumentSummary;
        private bool _showRangeSummaryText;
        private bool _showRangeSummaryNumbers;
        private RangeSummary _rangeSummary;
        /// <summary>
        /// The tracker of the latest range count. A finished count is shown only if its tracker is
        /// still this one.
        /// </summary>
        private IAnalysisTracker<RangeSummary> _taskRangeSummary;

        #endregion

        #region Constructors

        /// <summary>
        /// The fonts are read before the document is set. SetDocument adds the main view, so a new
        /// page always has one view, though ViewIndex stays -1 until Document_AfterCreate.
        /// </summary>
        private PageDocumentModel(WindowMainBaseModel documentContainer, DataDocument dataDocument)
            : base(documentContainer)
        {
            _popupMessageHistory = new Popup_MessageHistoryModel(_notificationHistory);

            RefreshSettings();
            SetDocument(dataDocument);

            // The status panels are refreshed a little after the changes that set them off.
            _timerStatus.Interval = TimeSpan.FromMilliseconds(100);
            // The timer is only wired here, not started; the first UpdateStatus starts it.
            _timerStatus.Tick += TimerStatus_Tick;
        }

        /// <summary>
        /// A page for a document made from an import: an empty document that the adapter's rows
        /// are loaded into.
        /// </summary>
        public static PageDocumentModel Document_New(WindowMainBaseModel documentContainer, IAdapter adapter, int?[] columnMappings)
        {
            // The document starts empty (0 rows, 0 columns) with the adapter's configuration. The
            // import then appends rows in the background, so this returns before they arrive.
            var page = new PageDocumentModel(documentContainer, DataDocument.CreateNew(0, 0, adapter.Configuration));
            page.Document_Import(adapter, columnMappings);
            return page;
        }

        /// <summary>
        /// A page for a document already in memory (new, from the clipboard or from a view).
        /// </summary>
        public static PageDocumentModel Document_New(WindowMainBaseModel documentContainer, DataDocument dataDocument)
        {
            return new PageDocumentModel(documentContainer, dataDocument);
        }

        /// <summary>
        /// A page for a file: the file's data profile gives the format, which the parameters
        /// (from the command line) may change; the rows are read in the background.
        /// </summary>
        public static PageDocumentModel Document_Open(WindowMainBaseModel documentContainer, string fileName, OpenParameters openParameters)
        {
            // StorageStatus is Loading before the page exists, so the title and status show
            // loading from the start. LoadDocument then reads straight into this document's table.
            IAdapter adapter = CreateFileAdapter(fileName, openParameters);
            var document = DataDocument.CreateNew(0, 0, adapter.Configuration);
            document.FileName = fileName;
            document.StorageStatus = StorageState.Loading;

            var page = new PageDocumentModel(documentContainer, document);
            page.LoadDocument(adapter, null, false);
            return page;
        }

        protected override void DisposeObject()
        {
            // Teardown runs in a fixed order: the timer, the background processor, the analysis
            // manager, the view lists, then the document. The document's handlers are removed
            // before it is disposed.
            _timerStatus.IsEnabled = false;
            _timerStatus.Tick -= TimerStatus_Tick;

            _processor.Dispose();
            _analysisManager?.Dispose();
            _analysisManager = null;

            _filterViews.Clear();
            _constructViews.Clear();
            _otherViews.Clear();
            _views.Clear();

            if (_dataDocument != null)
            {
                _dataDocument.PropertyChanged -= DataDocument_PropertyChanged;
                _dataDocument.DocumentChanged -= DataDocument_DocumentChanged;
                _dataDocument.Dispose();
                _dataDocument = null;
            }

            base.DisposeObject();
        }

        /// <summary>
        /// The views, and through them their activity panels, leave the old window's mediator
        /// before the page moves to another window.
        /// </summary>
        protected override void OnParentModelChanging()
        {
            foreach (IChildViewModel view in _views.OfType<IChildViewModel>())
            {
                view.ParentModelChanging();
            }
            base.OnParentModelChanging();
        }

        /// <summary>
        /// The views and their activity panels live in the page's zone, so they follow it.
        /// </summary>
        protected override void OnZoneChanged()
        {
            // The cast throws for a view that is not a BaseViewModel, while activity panels that
            // are not BaseViewModel are skipped by OfType.
            foreach (IDocumentView view in _views)
            {
                ((BaseViewModel)view).Zone = Zone;
                foreach (BaseViewModel panel in view.ActivityPanels.OfType<BaseViewModel>())
                {
                    panel.Zone = Zone;
                }
            }
            base.OnZoneChanged();
        }

        /// <summary>
        /// Once the page is in the new window's zone, the views and their panels register there.
        /// </summary>
        protected override void OnParentModelChanged()
        {
            foreach (IChildViewModel view in _views.OfType<IChildViewModel>())
            {
                view.ParentModelChanged();
            }
            base.OnParentModelChanged();
        }

        #endregion

        #region Events

        public event ViewChangeEventDelegate CurrentViewChanged;

        #endregion

        #region IPage

        /// <summary>
        /// For example, a changed document named Orders shows "*Orders", and a saved one shows
        /// "Orders".
        /// </summary>
        public string Title => (DocumentChanged ? "*" : string.Empty) + Name;

        public string TitleExpanded => string.IsNullOrEmpty(FileName) ? Name : FileName;

        public string Name => _dataDocument?.Name ?? string.Empty;

        public bool ShowClose => true;

        public bool DocumentLocked => _dataDocument?.ReadOnly ?? false;

        /// <summary>
        /// True from Document_Close on, and also while a pending save is due to close the page.
        /// </summary>
        public bool ClosePending => _closePending || _closeOnSaved;

        public StorageState? StorageStatus => _dataDocument?.StorageStatus;

        public void PageActivated()
        {
            ViewCurrent?.UpdateStatus();
        }

        public void UpdateTitle()
        {
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(TitleExpanded));
            RaisePropertyChanged(nameof(Name));
            // The container is told as well, so its own list of page titles can follow.
            DocumentContainer?.Windows_Changed();
        }

        #endregion

        #region IPageData: properties

        public IPageContainer DocumentContainer => ParentModel as IPageContainer;

        public bool IsDocumentPage => true;

        public string FileName => _dataDocument?.FileName ?? string.Empty;

        public DataDocument DataDocument => _dataDocument;

        public Background Processor => _processor;

        public IAnalysisManager AnalysisManager => _analysisManager;

        public bool ReadOnlyUser
        {
            get { return _readOnlyUser; }
            set
            {
                if (_readOnlyUser != value)
                {
                    _readOnlyUser = value;
                    UpdateReadOnly();
                    RaisePropertyChanged(nameof(ReadOnlyUser));
                }
            }
        }

        public BlockPanelType BlockPanel
        {
            get { return _blockPanel; }
            set
            {
                _blockPanel = value;
                RaisePropertyChanged(nameof(BlockPanel));
            }
        }

        public DocumentViewModelCollection Views => _views;

        public int ViewIndex
        {
            get { return _viewIndex; }
            set
            {
                // Out-of-range values and the current value are ignored, so setting ViewIndex to
                // itself sends no messages.
                if (value < 0 || value >= _views.Count || value == _viewIndex)
                {
                    return;
                }

                // The order matters. Listeners get Changing while the old view is still current,
                // the old view detaches before the index moves, and the new view attaches after.
                // Then the property changes, the event and the Changed message follow, so
                // everything they reach sees the new view.
                var viewPrevious = ViewCurrent;
                this.ScopedMediator.SendAll(this, () => new MsgDataViewChange(ChangeType.Changing));
                viewPrevious?.OnViewDetaching();

                _viewIndex = value;

                ViewCurrent?.OnViewAttached();
                RaisePropertyChanged(nameof(ViewIndex));
                RaisePropertyChanged(nameof(ViewCurrent));
                RaisePropertyChanged(nameof(ActionContext));
                CurrentViewChanged?.Invoke(this, new ViewChangeEventArgs(_viewIndex));
                this.ScopedMediator.SendAll(this, () => new MsgDataViewChange(ChangeType.Changed));
                UpdateStatus();
            }
        }

        /// <summary>
        /// Null while the index is -1 (before Document_AfterCreate, or mid-reload) or out of range.
        /// </summary>
        public IDocumentView ViewCurrent => _viewIndex >= 0 && _viewIndex < _views.Count ? _views[_viewIndex] : null;

        /// <summary>
        /// The document and the current view, the context every engine command runs in.
        /// </summary>
        public ActionContext ActionContext => _dataDocument == null ? null : new ActionContext(_dataDocument, ViewCurrent);

        public FontInfo GridMainFontInfo => _gridMainFontInfo;

        public FontInfo CellEditFontInfo => _cellEditFontInfo;

        public BoundCollection<IDocumentView> FilterViews => _filterViews;

        public BoundCollection<IDocumentView> ConstructViews => _constructViews;

        public BoundCollection<IDocumentView> OtherViews => _otherViews;

        public bool IsProcessing => _processingCount > 0;

        /// <summary>The notifications shown over the document.</summary>
        public NotificationCollection Notifications => _notifications;

        /// <summary>The popup listing the earlier notifications.</summary>
        public Popup_MessageHistoryModel PopupMessageHistory => _popupMessageHistory;

        public bool ShowDocumentSummary
        {
            get { return _showDocumentSummary; }
            set { _showDocumentSummary = value; RaisePropertyChanged(nameof(ShowDocumentSummary)); }
        }

        public bool ShowRangeSummaryText
        {
            get { return _showRangeSummaryText; }
            set { _showRangeSummaryText = value; RaisePropertyChanged(nameof(ShowRangeSummaryText)); }
        }

        public bool ShowRangeSummaryNumbers
        {
            get { return _showRangeSummaryNumbers; }
            set { _showRangeSummaryNumbers = value; RaisePropertyChanged(nameof(ShowRangeSummaryNumbers)); }
        }

        /// <summary>The summary of the current view's selection the status bar's popups show (null until one is counted).</summary>
        public RangeSummary RangeSummary
        {
            get { return _rangeSummary; }
            private set { _rangeSummary = value; RaisePropertyChanged(nameof(RangeSummary)); }
        }

        private bool DocumentChanged => _changedSinceSave;

        #endregion

        #region IPageData: state

        public void UpdateReadOnly()
        {
            if (_dataDocument != null)
            {
                // The user's lock is pushed to the document. The document's own ReadOnly change
                // also raises DocumentLocked, so the raise below mainly covers the case with no
                // document.
                _dataDocument.ReadOnly = _readOnlyUser;
            }

            RaisePropertyChanged(nameof(DocumentLocked));
            UpdateStatus();
        }

        public void UpdateStatus()
        {
            // Only starts the timer; the refresh happens on its next tick, 100 ms later.
            _timerStatus.IsEnabled = true;
        }

        /// <summary>
        /// The window navigates (to a panel, view or activity): the popups over the document
        /// close.
        /// </summary>
        public void OnNavigation(string path)
        {
            _popupMessageHistory.IsOpen = false;
            ShowDocumentSummary = false;
            ShowRangeSummaryText = false;
            ShowRangeSummaryNumbers = false;
        }

        public void RefreshSettings()
        {
            var facilities = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();
            // Both fonts fall back to Calibri when the user settings hold none. Each key starts
            // with "Appearance", the option category's name.
            _gridMainFontInfo = facilities.UserSettings.GetValue("Appearance/GridMain/Font", new FontInfo("Calibri"));
            _cellEditFontInfo = facilities.UserSettings.GetValue("Appearance/EditMain/Font", new FontInfo("Calibri"));
            RaisePropertyChanged(nameof(GridMainFontInfo));
            RaisePropertyChanged(nameof(CellEditFontInfo));
        }

        #endregion

        #region IPageData: views

        public int CreateDataView(DataViewType viewType, ViewSetRecordShared viewRecord)
        {
            // Main is never created again: it answers 0, the index the main view always has. Any
            // other type answers -1 when there is no document.
            if (_dataDocument == null || viewType == DataViewType.Main)
            {
                return viewType == DataViewType.Main ? 0 : -1;
            }

            // The new view is built on the current view's data when a view is current, and on the
            // main view otherwise.
            IDataView source = ViewCurrent?.DocumentView ?? _dataDocument.MainView;
            IDataView dataView;
            switch (viewType)
            {
                case DataViewType.QuickFilter:
                    dataView = new DocumentViewQuickFilter(_dataDocument, source);
                    break;
                case DataViewType.Filter:
                    dataView = new DocumentViewFilter(_dataDocument, source, null);
                    break;
                case DataViewType.DuplicateRows:
                    dataView = new DocumentViewDuplicateRows(_dataDocument, source);
                    break;
                case DataViewType.Construct:
                    dataView = new DocumentViewConstruct(_dataDocument, source);
                    break;
                // None and any type not listed create nothing and answer -1.
                default:
                    return -1;
            }

            // The data view joins the document's list before its view model is added. The index
            // returned is the new view's place in _views.
            _dataDocument.DocumentViews.Add(dataView);
            return AddViewModel(CreateViewModel(dataView), viewRecord);
        }

        public int ShowDataView(DataViewType viewType, ViewSetRecordShared viewRecord)
        {
            // Creating and showing are split so ViewSet_Open can create several views and show
            // only the last one.
            int index = CreateDataView(viewType, viewRecord);
            if (index >= 0)
            {
                ViewIndex = index;
            }

            return index;
        }

        public bool CanShowDataView(DataViewType viewType)
        {
            // No new views can be opened while a load, save or async command is running.
            return _dataDocument != null && !IsProcessing && viewType != DataViewType.None;
        }

        public int ShowFilterView(IDataView documentSource, Filter_Root filter)
        {
            if (_dataDocument == null)
            {
                return -1;
            }

            // A null source means the main view. Unlike CreateDataView, this always makes the new
            // view current.
            var dataView = new DocumentViewFilter(_dataDocument, documentSource ?? _dataDocument.MainView, filter);
            _dataDocument.DocumentViews.Add(dataView);
            int index = AddViewModel(CreateViewModel(dataView), null);
            ViewIndex = index;
            return index;
        }

        public void CopyDataView()
        {
            IDocumentView view = ViewCurrent;
            if (!CanCopyDataView())
            {
                return;
            }

            // The copy is built from the current view's record, so it opens with the same
            // settings, and it becomes the current view.
            ViewSetRecordShared record = view.GetRecord();
            ShowDataView(view.DocumentView.ViewType, record);
        }

        public bool CanCopyDataView()
        {
            IDocumentView view = ViewCurrent;
            // Only views whose type can be saved can be copied, and never the main view.
            return view != null && view.DocumentView.ViewType != DataViewType.Main && view.DocumentView.ViewType.CanSave();
        }

        public void CloseDataView(int viewIndex)
        {
            // The main view (index 0) stays as long as the document.
            if (viewIndex <= 0 || viewIndex >= _views.Count)
            {
                return;
            }

            // Closing the current view, or one before it, lowers the index by one so it still
            // points at a view afterwards. For example, with three views and index 2 current,
            // closing view 1 sets the index to 1; after the removal, index 1 holds the view that
            // was at 2.
            if (viewIndex <= _viewIndex)
            {
                ViewIndex = _viewIndex - 1;
            }

            IDocumentView view = _views[viewIndex];
            // The view is removed from all three type lists, since it sits in at most one of them.
            _filterViews.Remove(view);
            _constructViews.Remove(view);
            _otherViews.Remove(view);

            IDataView dataView = view.DocumentView;
            _views.RemoveAt(viewIndex);
            // The document drops the data view too, keeping its list matched to the page's views.
            _dataDocument?.DocumentViews.Remove(dataView);
            UpdateTitle();
        }

        #endregion

        #region IPageData: view sets

        public int ViewSet_Load()
        {
            // Multiselect lets several view-set files open together. The folder is remembered
            // under its own key, apart from the data-file key that AskSaveFileName uses.
            var message = new MsgShowOpenFile()
            {
                Title = "Open View Set File",
                Filter = "View Set (*.viewset)|*.viewset|All files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal),
                Multiselect = true
            };

            // Treated as cancelled if no one handled the message or the user did not proceed.
            if (!(ApplicationInstance.Current.Mediator.SendOne(this, message) && message.Proceed))
            {
                return -1;
            }

            AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", message.FileName);
            return ViewSet_Open(message.FileNames);
        }

        public int ViewSet_Open(string[] fileNames)
        {
            ViewSetRecordCollection records;
            try
            {
                // Records are read against the document's current columns. Any failure is logged,
                // shown as a notification, and answered with -1.
                records = DocumentViewRecordExtensions.FromFiles(fileNames, _dataDocument.DocumentTable.Columns);
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Open View Set Error", ex);
                ShowNotification(GetType(), "The View Set could not be opened: " + ex.Message, MessageLevel.Error);
                return -1;
            }

            // With several views in the files the user picks the ones to open.
            if (records.Count > 1)
            {
                var selectParams = new ViewSetSelectParams() { Message = "Select the views to open.", SourceViews = records, SelectedViews = new ViewSetRecordCollection() };
                // The picker is shown inline. Anything but an OK with at least one view picked
                // opens nothing.
                if (ViewManager.ShowViewInline<WindowViewSetSelectModel>(this, re => { re.Parameters = selectParams; }) != true || selectParams.SelectedViews.Count == 0)
                {
                    return -1;
                }

                records = selectParams.SelectedViews;
            }

            int index = -1;
            // Every record gets a view, but only the last index returned is kept and made current.
            foreach (ViewSetRecordShared record in records)
            {
                index = CreateDataView(record.ViewType, record);
            }

            if (index >= 0)
            {
                ViewIndex = index;
            }

            return index;
        }

        public bool ViewSet_Save()
        {
            if (!ViewSet_CanSave())
            {
                return false;
            }

            var message = new MsgShowSaveFile()
            {
                Title = "Save View Set File",
                Filter = "View Set (*.viewset)|*.viewset|All files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal)
            };

            if (!(ApplicationInstance.Current.Mediator.SendOne(this, message) && message.Proceed))
            {
                return false;
            }

            AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", message.FileName);
            var records = new ViewSetRecordCollection();
            // Only views whose type can be saved go into the file, in tab order. ViewSet_CanSave
            // asks the same question, so the command is disabled when no view qualifies.
            foreach (IDocumentView view in _views.Where(view => view.DocumentView.ViewType.CanSave()))
            {
                records.Add(view.GetRecord());
            }

            records.ToFile(message.FileName);
            return true;
        }

        public bool ViewSet_CanSave()
        {
            return _views.Any(view => view.DocumentView.ViewType.CanSave());
        }

        #endregion

        #region IPageData: activity panels and popups

        public void ShowActivityPanel(ActivityPanelType viewType)
        {
            ViewCurrent?.ShowActivityPanel(viewType);
        }

        public bool CanShowActivityPanel(ActivityPanelType viewType)
        {
            return ViewCurrent?.CanShowActivityPanel(viewType) ?? false;
        }

        public void CloseActivityPanel()
        {
            ViewCurrent?.CloseCurrentActivityPanel();
        }

        public bool CanCloseActivityPanel()
        {
            return ViewCurrent?.CanCloseCurrentActivityPanel() ?? false;
        }

        public void ShowMessageHistoryPopup(bool visible)
        {
            _popupMessageHistory.IsOpen = visible;
        }

        public void ShowDocumentSummaryPopup(bool visible)
        {
            ShowDocumentSummary = visible;
        }

        public void ShowRangeSummaryTextPopup(bool visible)
        {
            ShowRangeSummaryText = visible;
        }

        public void ShowRangeSummaryNumbersPopup(bool visible)
        {
            ShowRangeSummaryNumbers = visible;
        }

        public void ShowNotification(Type typeSource, string message, MessageLevel messageLevel)
        {
            AddNotification(new NotificationMessage(typeSource, message, messageLevel));
        }

        public void ShowNotification(string uniqueTag, string message)
        {
            // A tagged notification replaces the one shown under the same tag.
            _notifications.RemoveMessageTags(uniqueTag);
            AddNotification(new NotificationMessage(uniqueTag, message));
        }

        private void AddNotification(NotificationMessage notification)
        {
            // Each notification is shown and also inserted at the front of the history, so the
            // history popup lists the newest first.
            _notifications.Messages.Add(notification);
            _notificationHistory.Insert(0, notification);
            _notificationHistory.PargeExtra();
        }

        #endregion

        #region IPageData: document

        /// <summary>
        /// CanSave is passed whether the source cannot save automatically. Even when this is true,
        /// Document_Save turns into Save As whenever the source cannot auto-save.
        /// </summary>
        public bool Document_CanSave()
        {
            // The Lite licence saves no more rows than its limit.
            return _dataDocument != null
                && !IsProcessing
                && _dataDocument.CanSave(!_dataDocument.SourceCanAutoSave())
                && !ActionHelper.LocalLicenseService.IsOverRowLimit(_dataDocument.DocumentTable);
        }

        public bool Document_CanSaveAs()
        {
            return _dataDocument != null
                && !IsProcessing
                && !ActionHelper.LocalLicenseService.IsOverRowLimit(_dataDocument.DocumentTable);
        }

        public bool Document_CanSaveViewAs()
        {
            return _dataDocument != null
                && !IsProcessing
                && ViewCurrent != null
                && !ActionHelper.LocalLicenseService.IsOverRowLimit(ViewCurrent.DocumentView);
        }

        public bool Document_HasChanged()
        {
            return _changedSinceSave;
        }

        public bool Document_Save(bool closeOnComplete)
        {
            // Without a saveable document, or with a source that cannot save automatically, Save
            // becomes Save As and carries the close request with it.
            if (!Document_CanSave() || !_dataDocument.SourceCanAutoSave())
            {
                return Document_SaveAs(closeOnComplete);
            }

            // The close waits for the background save: SaveDocument's completion closes the page
            // only if the save succeeded.
            _closeOnSaved = closeOnComplete;
            return SaveDocument(_dataDocument.FileName, _dataDocument.DocumentTable, false, true);
        }

        public bool Document_SaveNow()
        {
            if (!Document_CanSave() || !_dataDocument.SourceCanAutoSave())
            {
                return false;
            }

            // Unlike Document_Save, this calls Background.Messenger.Run and marks the document
            // saved right after it returns. It does not use the processing count, the status
            // messages or a notification tracker.
            IAdapter adapter = CreateFileAdapter(_dataDocument.FileName, _dataDocument.Configuration);
            Background.Messenger.Run<SaveFileTableAction, SaveFileTableParams, SaveFileTableResult>(
                new SaveFileTableParams() { Target = adapter, Source = _dataDocument.DocumentTable, IsView = false });
            SetSaved(_dataDocument.FileName);
            return true;
        }

        public bool Document_SaveAs()
        {
            return Document_SaveAs(false);
        }

        private bool Document_SaveAs(bool closeOnComplete)
        {
            if (!Document_CanSaveAs())
            {
                return false;
            }

            // A null name means the dialog was cancelled. False is returned before _closeOnSaved
            // or anything else is touched.
            string fileName = AskSaveFileName("Save Document As");
            if (fileName == null)
            {
                return false;
            }

            _closeOnSaved = closeOnComplete;
            return SaveDocument(fileName, _dataDocument.DocumentTable, false, true);
        }

        public bool Document_SaveViewAs()
        {
            if (!Document_CanSaveViewAs())
            {
                return false;
            }

            return Document_SaveViewAs(ViewCurrent.DocumentView.DataView);
        }

        public bool Document_SaveViewAs(IReportSource tableSave)
        {
            // A view is checked against the row limit by its own row count, not the document's.
            if (_dataDocument == null || tableSave == null || ActionHelper.LocalLicenseService.IsOverRowLimit(tableSave.Rows.Count))
            {
                return false;
            }

            string fileName = AskSaveFileName("Save View As");
            if (fileName == null)
            {
                return false;
            }

            // The file written is not the document's file (isView true, updateDocument false), so
            // the document's file name and changed flag stay as they were.
            return SaveDocument(fileName, tableSave, true, false);
        }

        public void Document_Reload()
        {
            // Only a document with a file name can be reloaded, and only when no work is running.
            if (_dataDocument == null || string.IsNullOrEmpty(_dataDocument.FileName) || IsProcessing)
            {
                return;
            }

            // The document is read again into a new one, which replaces the old with its views.
            IAdapter adapter = CreateFileAdapter(_dataDocument.FileName, _dataDocument.Configuration);
            DataDocument documentOld = _dataDocument;
            var document = DataDocument.CreateNew(0, 0, documentOld.Configuration);
            // The new document keeps the old file name and configuration, so it reads the same
            // file in the same way.
            document.FileName = documentOld.FileName;

            // The index goes to 0 first so the current view detaches and listeners see a switch to
            // the main view. The lists are then emptied, and the field is set to -1 directly,
            // since no view is left for the setter to accept.
            ViewIndex = 0;
            _filterViews.Clear();
            _constructViews.Clear();
            _otherViews.Clear();
            _views.Clear();
            _viewIndex = -1;
            // The old document's handlers come off before it is disposed, so it can raise nothing
            // into this page.
            documentOld.PropertyChanged -= DataDocument_PropertyChanged;
            documentOld.DocumentChanged -= DataDocument_DocumentChanged;
            documentOld.Dispose();

            // SetDocument adds the new main view, and Document_AfterCreate makes it current and
            // refreshes the title before LoadDocument brings the rows.
            SetDocument(document);
            Document_AfterCreate();
            LoadDocument(adapter, null, false);
        }

        public void Document_Refresh()
        {
            foreach (IDocumentView view in _views)
            {
                view.UpdateStatus();
            }
        }

        public void Document_Import(IAdapter adapter, int?[] columnMappings)
        {
            if (_dataDocument == null || adapter == null)
            {
                return;
            }

            // An import appends to the existing document in the background instead of replacing
            // its rows.
            LoadDocument(adapter, columnMappings, true);
        }

        public bool Document_ExportExcel(bool all)
        {
            if (ViewCurrent == null)
            {
                return false;
            }

            // The export runs through StartCommandAction over the whole document region, with all
            // passed on as the command's parameter.
            StartCommandAction(new CmdExportExcelTableMulti() { Region = _dataDocument.DocumentRegion }, all);
            return true;
        }

        public void Document_Close()
        {
            _closePending = true;
            // The work still running for the document is cancelled.
            foreach (NotificationTracker tracker in _notifications.Trackers)
            {
                // Cancelling only asks each tracked task to stop; ClosePending is then reported as
                // true.
                tracker.Tracker.Cancel();
            }
            RaisePropertyChanged(nameof(ClosePending));
        }

        public void Document_AfterCreate()
        {
            ViewIndex = 0;
            UpdateTitle();
        }

        public void Document_Print()
        {
            if (_dataDocument == null)
            {
                return;
            }

            ViewManager.ShowViewInline<WindowPrintPreviewModel>(this, re => re.Parameters = new PrintDocumentParams(this));
        }

        /// <summary>
        /// Counts the current view's selection in the background (a new count replaces a running
        /// one); only the latest count's result is shown.
        /// </summary>
        public void StartRangeSummary()
        {
            // The view's status is updated whether or not a count can start.
            IDocumentView view = ViewCurrent;
            view?.UpdateStatus();
            if (view == null || _analysisManager == null)
            {
                return;
            }

            View dataView = view.DocumentView.DataView;
            // The count covers the selection's bounds in the view's data and uses the current
            // culture.
            var action = new RangeSummarizeAction(dataView, new CellIteratorSource(dataView, view.Selection.Bounds), System.Globalization.CultureInfo.CurrentCulture);
            // The result arrives off the window's thread and is marshalled to the dispatcher. A
            // count whose tracker is no longer the latest, or that failed, is dropped, so a slow
            // earlier count cannot overwrite a newer one.
            _taskRangeSummary = _analysisManager.StartAction(action, tracker => Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ReferenceEquals(tracker, _taskRangeSummary) && tracker.Error == null)
                {
                    RangeSummary = tracker.Result;
                }
            })));
        }

        #endregion

        #region IPageData: commands

        /// <summary>
        /// Runs the long part of a command in the background, then completes it on the window's
        /// thread as <see cref="ProcessCommandAction"/> does.
        /// </summary>
        public void StartCommandAction<TCommand>(TCommand commandAction, object objParams) where TCommand : ICommandActionAsync
        {
            // The context (document plus current view) is captured now, so the background part
            // works on the view that was current at the start even if the user switches views.
            ActionContext context = ActionContext;
            if (context == null || commandAction == null)
            {
                return;
            }

            // Each start is matched by one SetProcessing(false) in the completion, whether the run
            // failed or not, which keeps the count right.
            SetProcessing(true);
            this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.AsyncStart));

            ITracker<object> tracker = _processor.Start<ActionContext, object>(
                context,
                monitor =>
                {
                    // ExecuteAsync receives the captured context as monitor.Parameter, together
                    // with the monitor itself.
                    commandAction.ExecuteAsync(monitor.Parameter, objParams, monitor);
                },
                completed =>
                {
                    // The completion is marshalled to the dispatcher, and it is dropped when there
                    // is no current Application.
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SetProcessing(false);
                        this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.AsyncComplete));
                        if (completed.Error != null)
                        {
                            AppLog.Output.WriteError("Action Error", completed.Error);
                            ShowNotification(commandAction.GetType(), completed.Error.Message, MessageLevel.Error);
                            return;
                        }

                        // Only a successful run goes on to ProcessCommandAction, which runs the
                        // command's Execute part on the window's thread with a fresh context. Any
                        // other status just ends.
                        if (completed.Status == ActionState.Status.Successful)
                        {
                            ProcessCommandAction(commandAction, objParams);
                        }
                    }));
                });

            // The tracker joins the notifications, which is what lets Document_Close cancel it.
            _notifications.Trackers.Add(new NotificationTracker(tracker));
        }

        /// <summary>
        /// Executes an engine command on the document and the current view: the capture it
        /// returns goes on the document's undo stack, the views are refreshed as the command asks,
        /// and its result message is shown.
        /// </summary>
        public void ProcessCommandAction(ICommandAction commandAction, object objParams)
        {
            // A null context (no document) or a null command does nothing and sends no messages.
            ActionContext context = ActionContext;
            if (context == null || commandAction == null)
            {
                return;
            }

            // The row count before the command means the Lite banner is refreshed only when the
            // command changed the number of rows.
            int rowCount = _dataDocument.DocumentTable.Rows.Count;
            this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.Start));
            try
            {
                ActionCapture capture = commandAction.Execute(context, objParams);
                if (capture != null)
                {
                    // Only a command that returns a capture can be undone; a null capture leaves
                    // the undo stack as it was.
                    _dataDocument.UndoBroker.UndoStack.Push(capture);
                }

                // Undo, redo and structure changes mark the document changed even without a
                // capture.
                if (capture != null || commandAction.StructureChange || commandAction is CmdActionUndo || commandAction is CmdActionRedo)
                {
                    SetChanged();
                }

                RefreshAfterCommand(commandAction);
                if (_dataDocument.DocumentTable.Rows.Count != rowCount)
                {
                    // The Lite banner follows the row count.
                    DocumentContainer?.UpdateLiteMessage();
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and shown as a notification, not rethrown. The Complete
                // message in finally is sent either way, so every Start is followed by a Complete.
                AppLog.Output.WriteError("Action Error", ex);
                ShowNotification(commandAction.GetType(), ex.Message, MessageLevel.Error);
            }
            finally
            {
                this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.Complete));
            }
        }

        private void RefreshAfterCommand(ICommandAction commandAction)
        {
            // The views refresh only when the command asks for a refresh or changed the structure.
            if (commandAction.RefreshFlags != RefreshFlags.None || commandAction.StructureChange)
            {
                foreach (IDocumentView view in _views)
                {
                    view.UpdateStatus();
                }
            }

            if (commandAction.RefreshClipboard)
            {
                // This goes to the application mediator, not the page's scoped one, so it reaches
                // beyond this page.
                ApplicationInstance.Current.Mediator.SendAll(this, () => new MsgRefreshCommands());
            }

            if (commandAction.RefreshConfiguration)
            {
                this.ScopedMediator.SendAll(this, () => new MsgConfigurationChange(ChangeType.Changed));
            }

            if (commandAction.MemoryClean)
            {
                // A full garbage collection is forced only for commands that set MemoryClean.
                GC.Collect();
            }

            if (!string.IsNullOrEmpty(commandAction.ResultMessage))
            {
                ShowNotification(commandAction.GetType(), commandAction.ResultMessage, commandAction.ResultLevel);
            }

            if (commandAction.ActivateArea != ActivationArea.None)
            {
                this.ScopedMediator.SendAll(this, () => new MsgActivateArea(commandAction.ActivateArea));
            }

            // The page's own status refreshes after every command, through the 100 ms timer.
            UpdateStatus();
        }

        #endregion

        #region Load and save

        /// <summary>
        /// The adapter that reads or writes a file in the format its data profile gives; the
        /// open parameters (from the command line) change the delimiters, header and encoding.
        /// </summary>
        private static IAdapter CreateFileAdapter(string fileName, OpenParameters openParameters)
        {
            var resources = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            // The profile is found by file extension. With no profile, or one whose configuration
            // is not CSV, a default CSV configuration is used. Each open parameter overrides the
            // profile only when given; for example, HasHeader false turns the header off for a
            // profile that has one.
            DataProfile profile = DataProfileHelper.FindFromExtension(resources.DataProfiles, Path.GetExtension(fileName));
            ConfigurationCSV configuration = profile?.ToConfiguration(true) as ConfigurationCSV ?? new ConfigurationCSV();

            if (openParameters != null)
            {
                if (openParameters.Tokens != null)
                {
                    configuration.Delimeters = openParameters.Tokens;
                }

                if (openParameters.HasHeader.HasValue)
                {
                    configuration.HasHeader = openParameters.HasHeader.Value;
                }

                if (openParameters.Encoding.HasValue)
                {
                    configuration.Encoding = openParameters.Encoding.Value;
                }
            }

            return CreateFileAdapter(fileName, configuration);
        }

        private static IAdapter CreateFileAdapter(string fileName, IConfiguration configuration)
        {
            // Every file goes through the CSV adapter, and a configuration that is not CSV is
            // replaced by the default one.
            return AdapterMacros.CreateCSVFileAdaptor(fileName, configuration as ConfigurationCSV ?? new ConfigurationCSV(), ExchangeOptionsCSV.Default());
        }

        /// <summary>
        /// Reads the adapter's rows in the background. A load fills the document's table; an
        /// import reads into a table of its own and appends its rows to the document through the
        /// column mappings (source column index to document column index).
        /// </summary>
        private void LoadDocument(IAdapter adapter, int?[] columnMappings, bool import)
        {
            // A load fills the document's table directly, so rows appear as they are read. An
            // import fills a separate table and appends it only when the read is complete.
            Table loadTable = import ? new Table() : _dataDocument.DocumentTable;
            var queue = new CellPacketQueue();
            // The background action pushes cell packets into the queue, and the receiver drains
            // them into the table on the window's thread.
            var receiver = new CellReceiver(loadTable);
            var parameters = new LoadFileTableProgressiveParams()
            {
                Source = adapter,
                Target = queue,
                // The rows read so far are taken in on the window's thread, a slice at a time.
                CallbackRowUpdate = progress => Application.Current?.Dispatcher.BeginInvoke(new Action(() => receiver.ProcessQueue(queue, TimeSpan.FromMilliseconds(50))))
            };

            // The processing count, the Loading status and the AsyncStart message are settled in
            // the completion, whatever the outcome.
            SetProcessing(true);
            _dataDocument.StorageStatus = StorageState.Loading;
            this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.AsyncStart));

            ITracker<LoadFileTableProgressiveResult> tracker = _processor.Start<LoadFileTableProgressiveAction, LoadFileTableProgressiveParams, LoadFileTableProgressiveResult>(
                parameters,
                completed => Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The queue is drained once more with no time limit, so the last rows are in
                    // the table before the outcome is checked.
                    receiver.ProcessQueue(queue, null);
                    SetProcessing(false);
                    this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.AsyncComplete));

                    if (completed.Error != null)
                    {
                        _dataDocument.StorageStatus = StorageState.SaveFailed;
                        AppLog.Output.WriteError("Open Document Error", completed.Error);
                        ShowNotification(GetType(), "The following error occurred opening the Document: '" + completed.Error.Message + "'.", MessageLevel.Error);
                        return;
                    }

                    if (import)
                    {
                        // Imported rows are appended and count as a change. A plain load instead
                        // takes the configuration the reader reports and clears the changed flag.
                        AppendRows(loadTable, columnMappings);
                        _dataDocument.StorageStatus = StorageState.Complete;
                        SetChanged();
                    }
                    else
                    {
                        _dataDocument.Configuration = completed.Result?.Configuration ?? _dataDocument.Configuration;
                        _dataDocument.StorageStatus = StorageState.Complete;
                        _changedSinceSave = false;
                    }

                    // Every view refreshes, the title gains or drops its '*', and the Lite banner
                    // follows the new row count.
                    Document_Refresh();
                    UpdateTitle();
                    DocumentContainer?.UpdateLiteMessage();
                })));

            _notifications.Trackers.Add(new NotificationTracker(tracker));
        }

        /// <summary>
        /// Appends the rows of an imported table to the document. Without mappings the columns are
        /// taken in order; a source column mapped to nothing is left out. A column the document
        /// lacks is added with the name of the source column mapped to it.
        /// </summary>
        private void AppendRows(Table source, int?[] columnMappings)
        {
            Table target = _dataDocument.DocumentTable;
            // Without mappings, source column i goes to document column i.
            int?[] mappings = columnMappings ?? Enumerable.Range(0, source.Columns.Count).Select(index => (int?)index).ToArray();

            // The document needs one column past the highest mapped index. For example, mappings
            // {2, null, 0} need 3 columns; with no mapped column, none are needed.
            int columnsNeeded = mappings.Where(index => index.HasValue).Select(index => index.Value + 1).DefaultIfEmpty(0).Max();
            for (int index = target.Columns.Count; index < columnsNeeded; index++)
            {
                // A column added at index k takes the name of the first source column mapped to k,
                // or an empty name if none is. In the example, a one-column document gains column
                // 1 with an empty name and column 2 named after source column 0.
                int sourceIndex = Array.IndexOf(mappings, (int?)index);
                target.Columns.Add(sourceIndex >= 0 && sourceIndex < source.Columns.Count ? source.Columns[sourceIndex].Name : string.Empty, null);
            }

            for (int rowIndex = 0; rowIndex < source.Rows.Count; rowIndex++)
            {
                Row rowSource = source.Rows[rowIndex];
                Row rowTarget = target.CreateRow();
                // Source columns past the end of the mappings, or mapped to null, are dropped. In
                // the example, source column 1 is dropped and source column 2 lands in document
                // column 0.
                for (int columnIndex = 0; columnIndex < source.Columns.Count && columnIndex < mappings.Length; columnIndex++)
                {
                    if (mappings[columnIndex] is int targetIndex)
                    {
                        rowTarget[target.Columns[targetIndex]] = rowSource[source.Columns[columnIndex]];
                    }
                }

                target.Rows.Add(rowTarget);
            }
        }

        private bool SaveDocument(string fileName, IReportSource source, bool isView, bool updateDocument)
        {
            // The file is written with the document's configuration, whatever the chosen file's
            // extension.
            IAdapter adapter = CreateFileAdapter(fileName, _dataDocument.Configuration);
            SetProcessing(true);
            // The Saving status and the processing count are set before the work starts and
            // settled in the completion.
            _dataDocument.StorageStatus = StorageState.Saving;
            this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.AsyncStart));

            ITracker<SaveFileTableResult> tracker = _processor.Start<SaveFileTableAction, SaveFileTableParams, SaveFileTableResult>(
                new SaveFileTableParams() { Target = adapter, Source = source, IsView = isView },
                completed => Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetProcessing(false);
                    this.ScopedMediator.SendAll(this, () => new MsgActionExecution(ExecutionType.AsyncComplete));

                    if (completed.Error != null)
                    {
                        _dataDocument.StorageStatus = StorageState.SaveFailed;
                        AppLog.Output.WriteError("Save Document Error", completed.Error);
                        ShowNotification(GetType(), "The following error occurred saving the Document: '" + completed.Error.Message + "'.", MessageLevel.Error);
                        // A failed save cancels any close it was meant to trigger, so the unsaved
                        // document stays open.
                        _closeOnSaved = false;
                        return;
                    }

                    // Only a save of the document itself takes the new file name and clears the
                    // changed flag; a view save just returns the status to Complete.
                    if (updateDocument)
                    {
                        SetSaved(fileName);
                    }
                    else
                    {
                        _dataDocument.StorageStatus = StorageState.Complete;
                    }

                    DocumentContainer?.Document_AfterSave(this);

                    // The close comes after Document_AfterSave, so the container learns of the
                    // save before the page starts closing.
                    if (_closeOnSaved)
                    {
                        _closeOnSaved = false;
                        Document_Close();
                    }
                })));

            _notifications.Trackers.Add(new NotificationTracker(tracker));
            // True means the save was started, not that it succeeded.
            return true;
        }

        private string AskSaveFileName(string title)
        {
            // The name offered is the file's own name, or the document's name if it was never
            // saved.
            var message = new MsgShowSaveFile()
            {
                Title = title,
                Filter = "CSV Files (*.csv)|*.csv|Text Files (*.txt)|*.txt|All files (*.*)|*.*",
                FileName = string.IsNullOrEmpty(FileName) ? Name : Path.GetFileName(FileName),
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastFileOpened", Environment.SpecialFolder.Personal)
            };

            if (!(ApplicationInstance.Current.Mediator.SendOne(this, message) && message.Proceed))
            {
                return null;
            }

            AppFacilities.UpdateLastLocation("Application/LastFileOpened", message.FileName);
            return message.FileName;
        }

        private void SetSaved(string fileName)
        {
            _dataDocument.FileName = fileName;
            // A file this page has written is one it can write again, so the read-only source mark
            // is cleared.
            _dataDocument.ReadOnlySource = false;
            _dataDocument.StorageStatus = StorageState.Complete;
            _changedSinceSave = false;
            UpdateTitle();
        }

        #endregion

        #region Internal

        private IAppFacilitiesService AppFacilities => ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

        private void SetDocument(DataDocument dataDocument)
        {
            _dataDocument = dataDocument;
            // These handlers must be removed before the document is replaced or disposed, as
            // Document_Reload and DisposeObject do.
            _dataDocument.PropertyChanged += DataDocument_PropertyChanged;
            _dataDocument.DocumentChanged += DataDocument_DocumentChanged;

            // The main view is always the first view of the page.
            AddViewModel(CreateViewModel(_dataDocument.MainView), null);
        }

        private IDocumentView CreateViewModel(IDataView dataView)
        {
            switch (dataView)
            {
                case DocumentViewMain main:
                    return new ViewMainModel(this, main);
                case DocumentViewQuickFilter quickFilter:
                    return new ViewQuickFilterModel(this, quickFilter);
                case DocumentViewFilter filter:
                    return new ViewFilterModel(this, filter);
                case DocumentViewDuplicateRows duplicateRows:
                    return new ViewDuplicateRowsModel(this, duplicateRows);
                case DocumentViewConstruct construct:
                    return new ViewConstructModel(this, construct);
            }

            // Only the five data view types above have view models; any other data view throws.
            throw new ArgumentException("No view for " + dataView.ViewType, nameof(dataView));
        }

        private int AddViewModel(IDocumentView view, ViewSetRecordShared viewRecord)
        {
            // A view is initialised from its record (null for a new view) before it joins the
            // list, so _views never holds an uninitialised view.
            view.Initialise(viewRecord);
            int index = _views.Add(view);

            // Filter and quick filter views share one list, and the main view goes in no list.
            switch (view.DocumentView.ViewType)
            {
                case DataViewType.Filter:
                case DataViewType.QuickFilter:
                    _filterViews.Add(view);
                    break;
                case DataViewType.Construct:
                    _constructViews.Add(view);
                    break;
                case DataViewType.Main:
                    break;
                default:
                    _otherViews.Add(view);
                    break;
            }

            return index;
        }

        private void SetChanged()
        {
            // The title is refreshed only on the first change since the last save, not on every
            // change.
            if (!_changedSinceSave)
            {
                _changedSinceSave = true;
                UpdateTitle();
            }
        }

        private void SetProcessing(bool processing)
        {
            // Clamped at 0, so an unmatched decrement cannot hide a later start. For example, at 0
            // a decrement stays 0, and the next start makes the count 1, so IsProcessing turns
            // true.
            _processingCount = Math.Max(0, _processingCount + (processing ? 1 : -1));
            RaisePropertyChanged(nameof(IsProcessing));
        }

        private void DataDocument_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // A new file name or storage state updates the status and the title; a read-only
                // change updates only the lock.
                case nameof(DataEdit.Engine.Document.DataDocument.FileName):
                case nameof(DataEdit.Engine.Document.DataDocument.StorageStatus):
                    RaisePropertyChanged(nameof(StorageStatus));
                    UpdateTitle();
                    break;
                case nameof(DataEdit.Engine.Document.DataDocument.ReadOnly):
                    RaisePropertyChanged(nameof(DocumentLocked));
                    break;
            }
        }

        private void DataDocument_DocumentChanged(DataDocument sender, DocumentChangeEventArgs args)
        {
            // A change the engine reports (for example new settings) marks the document changed.
            if (args.Action == DocumentChangeAction.Changed)
            {
                SetChanged();
            }
        }

        private void TimerStatus_Tick(object sender, EventArgs e)
        {
            // Disabling first makes each tick a single refresh. PurgeOldTasks is passed 5000, then
            // the current view refreshes its status.
            _timerStatus.IsEnabled = false;
            _notifications.PurgeOldTasks(5000);
            ViewCurrent?.UpdateStatus();
        }

        #endregion
    }
}
