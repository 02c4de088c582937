/*
 * Serves as the view model for a main editing window: it keeps an ordered collection of center
 * pages and the index of the selected one, and derives the current page, data page and grid from
 * that index. The constructor looks up application services, creates the navigator, message bar
 * host and page collection, loads the clipboard-enabled data profiles and, outside design mode,
 * starts a 50 ms dispatcher timer. DisposeObject removes those subscriptions, stops the timer and
 * drops the references. Setting PageIndex clamps the value, runs the changing and changed hooks,
 * raises binding notifications, sets the status and mode refresh flags, and queues activation of
 * the new page on the dispatcher. GridWidth derives the maximum side panel widths, and
 * SuperPanelType chooses which super panel instance is shown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.WPFGUI.Macro;
using DataEdit.WPFGUI.ViewWindow.EditCleaner.Parameters;
using DataEdit.WPFGUI.ViewWindow.PagePerRow.Params;
using DataEdit.WPFGUI.ViewWindow.Main.Control;
using DataEdit.WPFGUI.ViewWindow.Main.Events;
using DataEdit.WPFGUI.ViewWindow.Main.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Notification.MessageBar;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.FileCollection;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.WPFGUI.Contract;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Navigator;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.ApplicationCore.Boot.Messages;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.ApplicationCore.WPF.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main
{
    public abstract partial class WindowMainBaseModel : BaseWindowViewModel, IPageContainer
    {
        /// <summary>
        /// Resource service located in the constructor; its DataProfiles collection feeds
        /// _viewProfiles, and it is set to null in DisposeObject after the handler is removed.
        /// </summary>
        private IDataEditResourceService _dataEditResources;
        /// <summary>
        /// Window manager; FilterWindows reads its OpenWindows list and OpenWindowChangeCount
        /// counter, and it is set to null on disposal.
        /// </summary>
        private IDataEditWindowManagerService _dataEditWindowManager;
        /// <summary>
        /// Optional service obtained with TryLocate, so it may be null; OnViewActivated checks it
        /// before every call.
        /// </summary>
        private IAppUpdateService? _appUpdateService;

        private MRUFileCollection _mruDocumentLocations;
        private MRUFileCollection _mruDocumentFiles;
        private MessageBarHostModel? _messageBarHostModel;
        /// <summary>
        /// Created once in the constructor with this window model passed in as its owner.
        /// </summary>
        private readonly NavigatorApp _navigatorApp;
        /// <summary>
        /// The null initializer is replaced in the constructor, which gives the collection the
        /// DocumentPages_CreateStart callback.
        /// </summary>
        private readonly CenterPageCollection _documentPages = null;
        /// <summary>
        /// Cached page count; while it is null, the PageCount getter counts the IPageData pages and
        /// stores the result.
        /// </summary>
        private int? _pageCount;
        /// <summary>
        /// Cached document count; while it is null, the DocumentCount getter counts the
        /// IPageDocument pages and stores the result.
        /// </summary>
        private int? _documentCount;

        /// <summary>
        /// Current super panel kind; the SuperPanelType setter turns it into a SuperPanelCurrent
        /// instance.
        /// </summary>
        private SuperPanelType _superPanelType = SuperPanelType.None;
        private ISuperPanel? _currentSuperPanel;
        private SubPanelType _subPanelType = SubPanelType.None;
        private ISubPanel? _currentSubPanel;

        private Popup_DocumentFindModel _documentFindModel = null;
        private Popup_CommandExecuteModel _commandExecuteModel = null;
        private PagePerRowParams _pagePerRowParameters = null;
        private EditCleanerParameters _editParameters = null;

        private BoundCollection<DataProfile> _viewProfiles = null;

        /*============================================================
        ' Events
        '===========================================================*/
        private event ViewChangeEventDelegate? _evntPageChange;
        /*============================================================
        ' Constants, Static
        '===========================================================*/
        private string _strInstanceTitle = "Garridor Data Edit";
        /*============================================================
        ' Members
        '===========================================================*/
        private readonly BoundCollection<IPageContainer> _openWindowsFilter = new BoundCollection<IPageContainer>();
        /// <summary>
        /// Starts at -1, so the first read of FilterWindows loads the list unless the manager's
        /// counter also happens to be -1.
        /// </summary>
        private int _openWindowsChangeCount = -1;
        /// <summary>
        /// Selected page position, with -1 meaning no page; the PageIndex setter keeps it within -1
        /// to Count - 1.
        /// </summary>
        private int _pageIndex = -1;
        private bool _checkPageState;

        /// <summary>
        /// MinValue marks a width that has not been set yet, so the first real value always differs
        /// and runs the GridWidth setter body.
        /// </summary>
        private double _gridWidth = double.MinValue;
        private double _gridHeight = double.MinValue;
        /// <summary>
        /// Lower width limits for the side panels, in device-independent units.
        /// </summary>
        private double _minSuperPanelWidth = 150;
        private double _minSubPanelWidth = 150;
        /// <summary>
        /// Upper limits derived from GridWidth as 25% and 65% of it; they stay at MinValue until a
        /// grid width is set.
        /// </summary>
        private double _maxSuperPanelWidth = double.MinValue;
        private double _maxSubPanelWidth = double.MinValue;

        /// <summary>
        /// Starting panel widths of 250 units; the GridWidth setter re-applies them through the
        /// width setters after it changes the limits.
        /// </summary>
        private GridLength _superPanelWidth = new GridLength(250);
        private GridLength _subPanelWidth = new GridLength(250);

        private bool _updateProgress = false;
        private bool _closePending = false;
        /// <summary>
        /// Ticks every 50 ms once the constructor enables it, and is stopped again in
        /// DisposeObject; neither happens in design mode.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

        /// <summary>
        /// Command fields all start as null and hold the RelayCommand instances used for the
        /// window's menu and toolbar actions.
        /// </summary>
        private RelayCommand? _cmdCut = null;

        private RelayCommand? _cmdCopy = null;
        private RelayCommand? _cmdCopyHTML = null;
        private RelayCommand? _cmdCopyMarkdown = null;
        private RelayCommand? _cmdCopyColumnNames = null;
        private RelayCommand? _cmdCopyColumnNameList = null;
        private RelayCommand? _cmdCopyOther = null;

        private RelayCommand? _cmdPaste = null;

        private RelayCommand? _cmdDelete = null;

        private RelayCommand? _cmdColumnsShow = null;
        private RelayCommand? _cmdColumnsMoveView = null;

        private RelayCommand? _cmdColumnFreeze = null;

        private RelayCommand? _cmdColumnsUnfreeze = null;

        private RelayCommand? _cmdColumnsSort = null;
        private RelayCommand? _cmdColumnsViewHideEmpty = null;
        private RelayCommand? _cmdColumnsReset = null;
        private RelayCommand? _cmdAutoSizeColumnWidth = null;

        private RelayCommand? _cmdColumnsEditSchema = null;
        private RelayCommand? _cmdColumnsDetectType = null;

        private RelayCommand? _cmdColumnsUpdateSchema = null;

        private RelayCommand? _cmdColumnRename = null;

        private RelayCommand? _cmdColumnsMove = null;
        private RelayCommand? _cmdColumnsAdd = null;
        private RelayCommand? _cmdColumnsDuplicate = null;
        private RelayCommand? _cmdColumnsDelete = null;
        private RelayCommand? _cmdColumnsDeleteEmpty = null;

        private RelayCommand? _cmdRowAddConstruct = null;
        private RelayCommand? _cmdRowAddConstructFirst = null;

        private RelayCommand? _cmdRowRemove = null;
        private RelayCommand? _cmdRowRemoveEmpty = null;
        private RelayCommand? _cmdRowRemoveDuplicate = null;
        private RelayCommand? _cmdRowRemoveAll = null;

        private RelayCommand? _cmdRowFreeze = null;
        private RelayCommand? _cmdRowsUnfreeze = null;

        private RelayCommand? _cmdRowsMove = null;

        private RelayCommand? _cmdRowsSort = null;
        private RelayCommand? _cmdRowsSortClear = null;

        private RelayCommand? _cmdRowsAdd = null;
        private RelayCommand? _cmdShowPagePerRow = null;

        private RelayCommand? _cmdRowsDuplicate = null;

        private RelayCommand? _cmdRowsDelete = null;

        private RelayCommand? _cmdMakeRowHeader = null;
        private RelayCommand? _cmdMakeHeaderRow = null;

        private RelayCommand? _cmdRowsDeleteEmpty = null;

        private RelayCommand? _cmdRowsDeleteDuplicate = null;

        private RelayCommand? _cmdRowsDeleteAll = null;

        private RelayCommand? _cmdCellsEdit = null;
        private RelayCommand? _cmdCellsClear = null;
        private RelayCommand? _cmdCellsInsert = null;
        private RelayCommand? _cmdCellsDelete = null;
        private RelayCommand? _cmdCellsFillCopy = null;
        private RelayCommand? _cmdCellsFillEmpty = null;
        private RelayCommand? _cmdCellsRemoveDuplicate = null;
        private RelayCommand? _cmdCellsDuplicateFrom = null;
        private RelayCommand? _cmdCellsDuplicateTo = null;
        private RelayCommand? _cmdCellsShift = null;
        private RelayCommand? _cmdCellsRotate = null;
        private RelayCommand? _cmdCellsMoveOver = null;
        private RelayCommand? _cmdCellsMoveThrough = null;

        private RelayCommand? _cmdSetLineHeightMode = null;
        private RelayCommand? _cmdZoom = null;
        private RelayCommand? _cmdSelect = null;
        private RelayCommand? _cmdUndo = null;
        private RelayCommand? _cmdRedo = null;

        private RelayCommand? _cmdLocationOpen = null;

        private RelayCommand? _cmdDocumentNew = null;
        private RelayCommand? _cmdDocumentOpen = null;
        private RelayCommand? _cmdDocumentMoveTo = null;
        private RelayCommand? _cmdDocumentOpenRecentLocation = null;
        private RelayCommand? _cmdDocumentOpenRecentFile = null;
        private RelayCommand? _cmdDocumentFromClipboard = null;
        private RelayCommand? _cmdDocumentFromImport = null;
        private RelayCommand? _cmdDocumentFromView = null;

        private RelayCommand? _cmdDocumentImportAppend = null;
        private RelayCommand? _cmdDocumentImportJoin = null;
        private RelayCommand? _cmdDocumentImportClipboard = null;

        private RelayCommand? _cmdDocumentReload = null;
        private RelayCommand? _cmdDocumentRefresh = null;
        private RelayCommand? _cmdDocumentLock = null;
        private RelayCommand? _cmdDocumentCopyPath = null;
        private RelayCommand? _cmdDocumentClose = null;
        private RelayCommand? _cmdDocumentCloseAll = null;

        private RelayCommand? _cmdDocumentSave = null;
        private RelayCommand? _cmdDocumentSaveAs = null;
        private RelayCommand? _cmdDocumentSaveViewAs = null;
        private RelayCommand? _cmdDocumentSaveAll = null;
        private RelayCommand? _cmdDocumentPrint = null;

        private RelayCommand? _cmdNavigatePath = null;

        private RelayCommand? _cmdDocumentFindShow = null;
        private RelayCommand? _cmdExecuteShow = null;

        private RelayCommand? _cmdActivateArea = null;

        private RelayCommand? _cmdNavigateDocument = null;
        private RelayCommand? _cmdNavigateView = null;
        private RelayCommand? _cmdNavigateGotoColumnWidth = null;
        private RelayCommand? _cmdNavigateGotoRow = null;
        private RelayCommand? _cmdNavigateGotoColumn = null;

        private RelayCommand? _cmdViewShowQuickFilter = null;
        private RelayCommand? _cmdViewShowFilter = null;
        private RelayCommand? _cmdViewShowDuplicateRows = null;
        private RelayCommand? _cmdViewShowConstruct = null;

        private RelayCommand? _cmdViewDuplicateCurrent = null;
        private RelayCommand? _cmdViewCloseCurrent = null;
        private RelayCommand? _cmdMessageBarClose = null;

        private RelayCommand? _cmdViewShowFilterAddInclusive = null;
        private RelayCommand? _cmdViewShowFilterAddExclusive = null;
        private RelayCommand? _cmdViewShowConstructFromSearch = null;

        private RelayCommand? _cmdViewSetLoad = null;
        private RelayCommand? _cmdViewSetSave = null;

        private RelayCommand? _cmdViewLayoutCopy = null;
        private RelayCommand? _cmdViewLayoutPaste = null;
        private RelayCommand? _cmdViewLayoutPasteAll = null;
        private RelayCommand? _cmdViewLayoutNew = null;
        private RelayCommand? _cmdViewLayoutOpenCurrent = null;
        private RelayCommand? _cmdViewLayoutOpenClipboard = null;
        private RelayCommand? _cmdViewLayoutOpenFile = null;

        private RelayCommand? _cmdViewNavigateRow = null;
        private RelayCommand? _cmdViewNavigateColumn = null;
        private RelayCommand? _cmdViewNavigateCell = null;

        private RelayCommand? _cmdNavigateCloseCurrent = null;
        private RelayCommand? _cmdDetailCloseCurrent = null;
        private RelayCommand? _cmdActivityCloseCurrent = null;

        private RelayCommand? _cmdDataCleanerNew = null;
        private RelayCommand? _cmdDataCleanerOpenFile = null;
        private RelayCommand? _cmdDataCleanerExecute = null;

        private RelayCommand? _cmdDocumentExport = null;
        private RelayCommand? _cmdDocumentExportToExcel = null;

        private RelayCommand? _cmdDataProfilesEdit = null;
        private RelayCommand? _cmdCommandsEdit = null;

        private RelayCommand? _cmdShowCommandLineParameters = null;
        private RelayCommand? _cmdShowOptions = null;

        private RelayCommand? _cmdShowAbout = null;
        private RelayCommand? _cmdCheckLicense = null;
        private RelayCommand? _cmdCheckNetwork = null;
        private RelayCommand? _cmdCheckVersion = null;

        private RelayCommand? _cmdShowLicenseManage = null;
        private RelayCommand? _cmdDebugWindow = null;

        /// <summary>
        /// The update flags start true; PageIndex sets _updateStatus and _bUpdateMode again on
        /// every real change, and OnLicenseChanged sets _bUpdateMode.
        /// </summary>
        private bool _startUpCheck = true;
        private bool _bUpdateMode = true;
        private bool _updateStatus = true;

        // ===========================================================
        // Constructor
        // ===========================================================
        public WindowMainBaseModel()
        {
            // Locate is used for the required services, while the update service goes through
            // TryLocate because the code accepts its absence.
            this._dataEditWindowManager = ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>();
            this._dataEditResources = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            this._appUpdateService = ApplicationInstance.Current.Services.TryLocate<IAppUpdateService>();
            // The navigator and message bar host receive this model, so both exist before any
            // property is read.
            this._navigatorApp = new NavigatorApp(this);
            this._messageBarHostModel = new MessageBarHostModel(this);
            // The handler is attached after construction, so any pages created inside the
            // collection's constructor raise no change event here.
            this._documentPages = new CenterPageCollection(DocumentPages_CreateStart);
            this._documentPages.CollectionChanged += _documentPages_CollectionChanged;
            // View Profiles
            this._viewProfiles = new BoundCollection<DataProfile>();
            // Only profiles with ClipboardEnable set are copied; later changes reach the
            // DataProfiles_CollectionChanged handler subscribed on the next line.
            this._viewProfiles.Load(this._dataEditResources.DataProfiles.Where(prof => prof.ClipboardEnable));
            this._dataEditResources.DataProfiles.CollectionChanged += DataProfiles_CollectionChanged;

            // Quick Find
            this.DocumentQuickFind = new Popup_DocumentFindModel(this);
            this.CommandQuickExecute = new Popup_CommandExecuteModel();

            // Update Instance Message
            this.Application_UpdateTitle();
            // Timer
            if (EnvironmentHelper.InDesignMode() == false)
            {
                this._timerUpdate.Tick += new System.EventHandler(this._timerUpdate_Tick);
                this._timerUpdate.Interval = System.TimeSpan.FromMilliseconds(50);
                this._timerUpdate.IsEnabled = true;
            }
            // The null-conditional call skips the refresh when the manager reference is null.
            this._dataEditWindowManager?.RefreshWindowLists();
        }

        protected override void DisposeObject()
        {
            // Unsubscribing first means the shared profile collection no longer calls into this
            // disposed model.
            this._dataEditResources.DataProfiles.CollectionChanged -= this.DataProfiles_CollectionChanged;
            if (this._viewProfiles != null)
            {
                this._viewProfiles = null;
            }
            this.CommandQuickExecute = null;
            if (EnvironmentHelper.InDesignMode() == false)
            {
                // Removing a newly created delegate works because C# delegates compare equal when
                // target and method match.
                this._timerUpdate.Tick -= new System.EventHandler(this._timerUpdate_Tick);
                this._timerUpdate.IsEnabled = false;
            }
            // Detached here so page collection changes no longer reach this model after disposal.
            this._documentPages.CollectionChanged -= _documentPages_CollectionChanged;
            // Service references are dropped after the unsubscriptions above, which still need
            // _dataEditResources.
            this._dataEditWindowManager = null;
            this._dataEditResources = null;
            this._appUpdateService = null;
            // Message Bar Host
            if (this._messageBarHostModel != null)
            {
                // The message bar host is disposed before the field is cleared, so a later
                // activation cannot reach it.
                this._messageBarHostModel.Dispose();
                this._messageBarHostModel = null;
            }
            // Base
            base.DisposeObject();
        }

        protected override void OnViewActivated()
        {
            // On each activation the clipboard content is checked again for both data and layout
            // records.
            ClipboardManager.CheckClipboardData();
            // Record Items
            ViewLayoutRecordExtensions.CheckClipboardData();
            // Gives the selected page a chance to refresh itself whenever the window becomes
            // active.
            if (this.PageCurrent != null)
            {
                this.PageCurrent.PageActivated();
            }
            // The new version message appears only when an update service exists, says the update
            // should be shown, and reports an available update; the service is then paused.
            if ((this._appUpdateService != null) && (this._appUpdateService.ShouldShowUpdate() == true) && (this._appUpdateService.HaveUpdate() == true))
            {
                this._messageBarHostModel.ShowNewVersionMessage();
                this._appUpdateService.PauseUpdate();
            }
            // Base
            base.OnViewActivated();
        }

        private void _CloseAllWindows()
        {
            // Looks the window manager up again instead of using the field, and does nothing if
            // the lookup returns null.
            ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>()?.CloseAllWindows();
        }

        protected override void OnLicenseChanged(MsgLicenseChanged licenseChanged)
        {
            // Marks the mode state for refresh after a license change, before the base class
            // handles the message.
            this._bUpdateMode = true;
            // Base
            base.OnLicenseChanged(licenseChanged);
        }
        /*============================================================
        ' Properties
        '===========================================================*/
        public string InstanceTitle
        {
            get { return this._strInstanceTitle; }
            // SetAndNotify updates the backing field and raises PropertyChanged for InstanceTitle.
            set { this.SetAndNotify(ref this._strInstanceTitle, value, nameof(InstanceTitle)); }
        }

        public BoundCollection<IPageContainer> FilterWindows
        {
            get
            {
                // Reloads only when the manager's change counter moved; for example, a cached 2
                // against a current 3 reloads the list and stores 3.
                if (this._openWindowsChangeCount != this._dataEditWindowManager.OpenWindowChangeCount)
                {
                    this._openWindowsChangeCount = this._dataEditWindowManager.OpenWindowChangeCount;
                    // This window is excluded, so the list holds only the other open windows.
                    this._openWindowsFilter.Load(this._dataEditWindowManager.OpenWindows.Where(win => win != this));
                }
                return this._openWindowsFilter;
            }
        }

        public MessageBarHostModel? MessageBar
        {
            get { return this._messageBarHostModel; }
        }

        public int PageIndex
        {
            // Example with 3 pages: 7 becomes Min(7, 2) = 2 and -5 becomes -1; with no pages Count
            // - 1 is -1, so every value becomes -1.
            set
            {
                // Check range and change
                value = Math.Max(value, -1);
                value = Math.Min(value, this._documentPages.Count - 1);
                // Setting the same index again does nothing, so no events or focus changes are
                // repeated.
                if (this._pageIndex != value)
                {
                    // Changing Event
                    if (value != -1)
                    {
                        // OnPageChanging runs only when a real page is about to be selected, not
                        // when the selection is cleared to -1.
                        this.OnPageChanging();
                    }
                    // Apply the change
                    this._pageIndex = value;
                    // Both flags are raised so the status and mode state are refreshed for the new
                    // page.
                    this._updateStatus = true;
                    this._bUpdateMode = true;
                    // Binding notifications, OnPageChanged and focus handling run only for a real
                    // page; clearing the selection skips all of them.
                    if (this._pageIndex != -1)
                    {
                        // Notify the status bar
                        this.RaisePropertyChanged(nameof(PageIndex));
                        // The derived properties PageCurrent, DocumentCurrent and IsDocumentPage
                        // all read _pageIndex, so each is notified with PageIndex.
                        this.RaisePropertyChanged(nameof(PageCurrent));
                        this.RaisePropertyChanged(nameof(DocumentCurrent));
                        this.RaisePropertyChanged(nameof(IsDocumentPage));
                        // Tell the view, if not a command will check for new page
                        this.OnPageChanged();

                        // Finally, when everything is done take focus
                        var CtrlDispatcher = Application.Current.Dispatcher;
                        if (this.PageCurrent != null)
                        {
                            // BeginInvoke queues the activation behind the notifications already
                            // raised; the delegate reads PageCurrent when it runs, which may
                            // differ if the index changes again first.
                            CtrlDispatcher.BeginInvoke(new Action(delegate ()
                            {
                                this.PageCurrent.PageActivated();
                            }));
                            // Control Box
                            this.SendMessageScopeAll(() => new MsgActivateArea(ActivationArea.Grid));
                        }
                    }
                    // Legacy page change
                    this.OnCurrentPageChanged(this._pageIndex);
                }
            }
            get
            {
                return this._pageIndex;
            }
        }

        public CenterPageCollection Pages
        {
            get { return this._documentPages; }
        }

        public IPage? PageCurrent
        {
            get
            {
                // The range check returns null instead of throwing when _pageIndex is -1 or no
                // longer fits the collection.
                if ((this._pageIndex >= 0) && (this._pageIndex < this._documentPages.Count))
                {
                    return this._documentPages[this._pageIndex];
                }
                return null;
            }
            set
            {
                // A page not in the collection gives -1, which leaves the selection unchanged; the
                // ! operator only silences the compiler's nullable warning.
                int index = this._documentPages.IndexOf(value!);
                if (index != -1)
                {
                    this.PageIndex = index;
                }
            }
        }

        public virtual IPageData? DocumentCurrent
        {
            get
            {
                if ((this._pageIndex >= 0) && (this._pageIndex < this._documentPages.Count))
                {
                    // The 'as' cast returns null when the selected page does not implement
                    // IPageData.
                    return this._documentPages[this._pageIndex] as IPageData;
                }
                return null;
            }
        }

        public IDocumentView? GridCurrent
        {
            get
            {
                // Null whenever there is no selected data page or that page has no current view.
                return this.DocumentCurrent?.ViewCurrent;
            }
        }

        public int PageCount
        {
            get
            {
                if (this._pageCount.HasValue == false)
                {
                    // Counts only pages implementing IPageData and keeps the result until
                    // _pageCount is cleared to null.
                    this._pageCount = this._documentPages.Iterate<IPageData>().Count();
                }
                return this._pageCount.GetValueOrDefault();
            }
        }

        public int DocumentCount
        {
            get
            {
                if (this._documentCount.HasValue == false)
                {
                    // Counts only pages implementing IPageDocument and caches the result in the
                    // same way as PageCount.
                    this._documentCount = this._documentPages.Iterate<IPageDocument>().Count();
                }
                return this._documentCount.GetValueOrDefault();
            }
        }

        public bool IsDocumentPage
        {
            // True only when the selected page is a PageDocumentModel; with no selection it is
            // false.
            get { return (this.PageCurrent is PageDocumentModel); }
        }

        public BoundCollection<DataProfile>? ClipboardViewProfiles
        {
            get
            {
                return this._viewProfiles;
            }
        }

        public bool LineMode_Single
        {
            get
            {
                // With no grid the lifted comparison of null with an enum is false, so all three
                // LineMode properties are false.
                return (this.GridCurrent?.GetRowHeightMode() == LineSizeMode.Line);
            }
        }

        public bool LineMode_Multi
        {
            get
            {
                return (this.GridCurrent?.GetRowHeightMode() == LineSizeMode.MultiLine);
            }
        }

        public bool LineMode_Wrap
        {
            get
            {
                return (this.GridCurrent?.GetRowHeightMode() == LineSizeMode.Wrap);
            }
        }

        public double GridWidth
        {
            set
            {
                // object.Equals boxes both doubles and compares their values, so setting an
                // unchanged width does nothing.
                if (!object.Equals(this._gridWidth, value))
                {
                    this._gridWidth = value;
                    // Example: a width of 1200 gives a super panel maximum of 300 and a sub panel
                    // maximum of 780.
                    this._maxSuperPanelWidth = value * 0.25;
                    this._maxSubPanelWidth = value * 0.65;
                    // The stored widths are passed through their setters again only for panels
                    // that exist, so they are handled against the new limits.
                    if (this.SubPanelCurrent != null)
                    {
                        this.SubPanelWidth = this._subPanelWidth;
                    }
                    if (this.SuperPanelCurrent != null)
                    {
                        this.SuperPanelWidth = this._superPanelWidth;
                    }
                }
            }
            get
            {
                return this._gridWidth;
            }
        }

        public double GridHeight
        {
            set
            {
                if (!object.Equals(this._gridHeight, value))
                {
                    // Height is only stored; unlike the width it derives no limits.
                    this._gridHeight = value;
                }
            }
            get
            {
                return this._gridHeight;
            }
        }

        public SuperPanelType SuperPanelType
        {
            set
            {
                if (!object.Equals(this._superPanelType, value))
                {
                    this._superPanelType = value;
                    // Each change to Navigation builds a new PanelNavigationModel; None and any
                    // other value clear the current super panel.
                    switch (this._superPanelType)
                    {
                        case SuperPanelType.Navigation:
                            this.SuperPanelCurrent = new PanelNavigationModel(this);
                            break;
                        case SuperPanelType.None:
                        default:
                            this.SuperPanelCurrent = null;
                            break;
                    }
                }
            }
            get
            {
                return this._superPanelType;
            }
        }

        /// <summary>
        /// Each derived window type supplies its own value.
        /// </summary>
        public abstract InvertableBool IsSingleDocument { get; }
    }
}
