/*
 * Drives a two-pane preview window that reads the first rows of a data source, runs them through
 * the current job's data cleaners on background tasks, and shows source and processed tables side
 * by side. A 50 ms dispatcher timer polls the document's side panel for a new preview descriptor,
 * polls each cleaner's ChangeCount, and decides whether to start a load or a processing run.
 * Loading always wins over processing, and nothing starts while the table load or processing
 * tracker is still set. Background completions are handed back to the application dispatcher
 * before they touch bound state. Selections in either grid are mapped to the other by column and
 * row IDs, and an optional side panel shows how the selected cell changed.
 */
namespace DataStream.WPFGUI.WindowViewModel.Preview
{
    using ICSharpCode.AvalonEdit.Document;
    using WelmeLio.ApplicationCore.WPF.ViewModel;
    using static WelmeLio.Core.Architecture.Background;
    using WelmeLio.Core.Architecture.Interface;
    using WelmeLio.Core.MVVM.Extensions;
    using WelmeLio.Core.MVVM.Helper;
    using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using WelmeLio.Core.TextTable.Storage.TextStore.Storage;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using DataApp.Shared.Engine.DataClean;
    using DataApp.Shared.Engine.Exchange.Model;
    using DataApp.Shared.Engine.Exchange.Source.Descriptor;
    using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
    using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
    using DataApp.Shared.Engine.Exchange.Source.Interface;
    using DataApp.Shared.WPFGUI.Interface.Container;
    using DataApp.Shared.WPFGUI.Model;
    using DataStream.Engine.Actions.Preview;
    using DataStream.Engine.Job;
    using DataStream.Engine.Job.CleanerManagement;
    using DataStream.Engine.Job.Events;
    using DataStream.WPFGUI.Actions;
    using DataStream.WPFGUI.Shared;
    using DataStream.WPFGUI.WindowViewModel.Main.Interface;
    using DataStream.WPFGUI.WindowViewModel.Preview.Constants;
    using DataStream.WPFGUI.WindowViewModel.Preview.Interface;
    using DataStream.WPFGUI.WindowViewModel.Preview.Model;
    using DataStream.WPFGUI.WindowViewModel.Preview.PanelSide;
    using DataStream.WPFGUI.WindowViewModel.Preview.Parameters;

    /// <summary>
    /// Window view model for the preview; it owns its cleaner handles and timer and releases them
    /// in DisposeObject and when its zone changes.
    /// </summary>
    public class WindowPreviewModel : BaseWindowViewModel
    {
        /// <summary>
        /// Integer values are what PageIndexBuffer exposes to the view: 0 selects the table page
        /// and 1 the source page.
        /// </summary>
        private enum PageIDBuffer : int
        {
            Table,
            Source,
        }

        /* Vars shared with panel */
        private Boolean _autoRefresh = true;
        private Boolean _showRuleMarkers = true;
        private Boolean _showDeleted = true;

        /// <summary>
        /// CanRefresh reads the backing field, so turning this on disables the manual refresh
        /// command.
        /// </summary>
        public Boolean AutoRefresh
        {
            get => this._autoRefresh;
            set => this.SetAndNotify(ref this._autoRefresh, value);
        }
        public Boolean CanAutoRefresh => true;

        public Boolean ShowRuleMarkers
        {
            get => this._showRuleMarkers;
            set => this.SetAndNotify(ref this._showRuleMarkers, value);
        }
        public Boolean CanShowRuleMarkers => true;

        public Boolean ShowDeleted
        {
            get => this._showDeleted;
            set => this.SetAndNotify(ref this._showDeleted, value);
        }
        public Boolean CanShowDeleted => true;

        private RelayCommand _cmdShowSidePanel = null;

        /// <summary>
        /// Each command is created on first read and cached, so every binding gets the same
        /// instance and shares its CanExecute logic.
        /// </summary>
        public ICommand CommandShowSidePanel
        {
            get => (this._cmdShowSidePanel ??= new RelayCommand(
                (obj) => ActionShowSidePanel(obj),
                (obj) => CanShowSidePanel(obj)
                ));
        }

        private RelayCommand _relayCmdLoadData = null;

        public RelayCommand CommandLoadData
        {
            get => (this._relayCmdLoadData ??= new RelayCommand(
                (obj) => ActionLoadData(obj),
                (obj) => CanLoadData(obj)
                ));
        }

        private RelayCommand _relayCmdRefresh = null;

        public RelayCommand CommandRefresh
        {
            get => (this._relayCmdRefresh ??= new RelayCommand(
                (obj) => ActionRefresh(obj),
                (obj) => CanRefresh(obj)
                ));
        }

        /// <summary>
        /// Works as a toggle: asking for the panel type that is already shown closes the panel by
        /// setting None; a missing or unreadable parameter falls back to None.
        /// </summary>
        private void ActionShowSidePanel(Object objParam)
        {
            var newType = objParam.GetParameter(SidePanelType.None);

            if (newType == this.PanelType)
            {
                newType = SidePanelType.None;
            }

            this.PanelType = newType;
        }

        private Boolean CanShowSidePanel(Object objParam)
        {
            var newType = objParam.GetParameter(SidePanelType.None);

            return true;
        }

        /// <summary>
        /// Does not load directly; it sets the pending flag and marks the debounce flag, and the
        /// next timer tick that finds no table load or processing running starts the load.
        /// </summary>
        private void ActionLoadData(Object obj)
        {
            _loadDataPending = true;
            _flagDataProcess.MarkChange();
        }

        /// <summary>
        /// Requires a descriptor with a source and no running table load.
        /// </summary>
        private Boolean CanLoadData(Object obj)
        {
            if (_fileCleanPreview?.Source is null)
            {
                return false;
            }

            return !IsLoadingData;
        }

        /// <summary>
        /// Only marks the debounce flag; the timer tick starts processing once PerformChange
        /// reports it and no background work is running.
        /// </summary>
        private void ActionRefresh(Object objParam)
        {
            _flagDataProcess.MarkChange();
        }

        /// <summary>
        /// Manual refresh needs resolved cleaner handles, is off while auto refresh is on, and
        /// waits for a running processing task to end.
        /// </summary>
        private Boolean CanRefresh(Object obj)
        {
            if (CleanerHandles is null)
            {
                return false;
            }

            if (_autoRefresh)
            {
                return false;
            }

            return !IsProcessingData;
        }

        /* Vars shared with panel */
        private readonly DataCleanRules _dataCleanerEmpty = DataCleanRules.CreateNew(false);

        /* Vars for side panel */
        private SidePanelType _sidePanelType = SidePanelType.None;

        /// <summary>
        /// Setting the same type again returns early, so the panel isn't rebuilt and its contents
        /// aren't reset.
        /// </summary>
        public SidePanelType PanelType
        {
            get => this._sidePanelType;

            private set
            {
                if (Object.Equals(this._sidePanelType, value))
                {
                    return;
                }

                this._sidePanelType = value;

                switch (this._sidePanelType)
                {
                    default:
                    {
                        this.SidePanelCurrent = null;
                        break;
                    }
                    // Only Preview builds a panel; every other value, None included, goes through
                    // the default branch and removes the panel.
                    case SidePanelType.Preview:
                    {
                        // The new panel must go through SidePanelCurrent first, because the three
                        // CellChange calls below act only on SidePanelCurrent and would do nothing
                        // otherwise.
                        var panel = new PanelCellChangesModel(this.Zone);

                        this.SidePanelCurrent = panel;

                        // Order matters: links give the panel the job rules and cleaner handles,
                        // then the hint message is set, then the currently selected processed cell
                        // is shown.
                        this.CellChange_UpdateLinks();
                        this.CellChange_UpdateMessage();
                        this.CellChange_Update(this._previewCellLocation);
                        break;
                    }
                }
            }
        }

        private ISidePanel _currentSidePanel = null;

        /// <summary>
        /// Setting the panel also raises SidePanelVisible and SidePanelWidth, because both are
        /// computed from this property.
        /// </summary>
        public ISidePanel SidePanelCurrent
        {
            get => this._currentSidePanel;

            private set
            {
                if (Object.Equals(this._currentSidePanel, value))
                {
                    return;
                }

                _ = this._currentSidePanel;

                // The stored value is whatever the zone registry's Set returns for the new panel,
                // and this runs for null as well.
                this._currentSidePanel = this.Zone.Registery.Set(value);

                _ = this._currentSidePanel;
                this.RaisePropertyChanged(nameof(SidePanelCurrent));
                this.RaisePropertyChanged(nameof(SidePanelVisible));
                this.RaisePropertyChanged(nameof(SidePanelWidth));
            }
        }
        public Boolean SidePanelVisible => this.SidePanelCurrent is not null;

        private GridLength _intSidePanelWidth = new GridLength(200);

        /// <summary>
        /// With no panel the column collapses to Auto and the setter ignores writes, so the last
        /// width is kept for when the panel reopens.
        /// </summary>
        public GridLength SidePanelWidth
        {
            get
            {
                if (this.SidePanelCurrent is null)
                {
                    return GridLength.Auto;
                }

                return this._intSidePanelWidth;
            }
            set
            {
                if (this.SidePanelCurrent is null)
                {
                    return;
                }

                // Widths below 150 are clamped: dragging to 120 stores 150, while 300 is stored as
                // given.
                if (value.Value < 150)
                {
                    value = new GridLength(150);
                }

                this.SetAndNotify(ref this._intSidePanelWidth, value);
            }
        }

        /* Vars for base window */
        private String _strInstanceTitle = "Garridor Data Stream - Preview";
        private String _strTableSourceTitle = "No Source";
        private String _strTableProcessedTitle = "No Source";

        public String InstanceTitle
        {
            get => _strInstanceTitle;
            set => this.SetAndNotify(ref this._strInstanceTitle, value);
        }

        public String TableSourceTitle
        {
            get => _strTableSourceTitle;
            set => this.SetAndNotify(ref _strTableSourceTitle, value);
        }

        public String TableProcessedTitle
        {
            get => _strTableProcessedTitle;
            set => this.SetAndNotify(ref _strTableProcessedTitle, value);
        }

        /* Vars for document data */
        private readonly Int32 _previewRowCount = 1000;
        private PageIDBuffer _pageIndexBuffer = PageIDBuffer.Table;

        /// <summary>
        /// Casts straight between int and PageIDBuffer, so 0 maps to Table and 1 to Source; other
        /// integers are stored unchecked.
        /// </summary>
        public Int32 PageIndexBuffer
        {
            get => (Int32)this._pageIndexBuffer;
            set => this.PageNameBuffer = (PageIDBuffer)value;
        }

        private PageIDBuffer PageNameBuffer
        {
            get => this._pageIndexBuffer;
            set => this.SetAndNotify(ref this._pageIndexBuffer, value);
        }

        /* Vars for loading data */
        private FileCleanPreview _fileCleanPreview = null;

        /// <summary>
        /// The timer compares this descriptor's ID and Created with the side panel's descriptor,
        /// and CanLoadData and the headers depend on its Source.
        /// </summary>
        public FileCleanPreview PreviewDescriptor
        {
            get => this._fileCleanPreview;
            set
            {
                if (Object.Equals(this._fileCleanPreview, value))
                {
                    return;
                }

                _ = this._fileCleanPreview;

                this._fileCleanPreview = value;

                _ = this._fileCleanPreview;

                this.RaisePropertyChanged(nameof(PreviewDescriptor));
            }
        }
        /// <summary>
        /// True only when Parameters supplies a document that has at least one open job; it is
        /// raised again when OpenJobs changes.
        /// </summary>
        public Boolean FilesJobEnabled
        {
            get => this.Document != null && this.Document.OpenJobs.Count > 0;
        }

        private IJobContainer _jobContainer = null;

        public IJobContainer JobContainer
        {
            get => this._jobContainer;
            set
            {
                // JobRules is only re-read when the container actually changed, which avoids
                // needlessly rebuilding the cleaner handles.
                if (this.SetAndNotify(ref this._jobContainer, value))
                {
                    this.JobRules = this._jobContainer?.JobRules;
                }
            }
        }

        private JobRules _jobRules = null;

        /// <summary>
        /// Changing the rules moves the JobChanged subscription and rebuilds CleanerHandles from
        /// the document; Document is used without a null check here, so it must be set whenever
        /// this changes.
        /// </summary>
        public JobRules JobRules
        {
            get => this._jobRules;
            private set
            {
                if (Object.Equals(this._jobRules, value))
                {
                    return;
                }

                // Unsubscribes from the old rules first so their job changes no longer set the
                // refresh flag on this view model.
                if (this._jobRules is not null)
                {
                    this._jobRules.JobChanged -= _jobRules_JobChanged;
                }

                this._jobRules = value;

                if (this._jobRules is not null)
                {
                    this._jobRules.JobChanged += _jobRules_JobChanged;
                }

                this.RaisePropertyChanged(nameof(JobRules));

                // Resolves the cleaners referenced by the new rules; the CleanerHandles setter
                // disposes the previous handles.
                this.CleanerHandles = this.Document.ResolveJobCleaners(this._jobRules).ToArray();
            }
        }

        private OpenCleanerHandle[] _cleanerHandles = null;

        /// <summary>
        /// Owns the handle array: replacing it unsubscribes and disposes each old handle,
        /// subscribes the new ones and resets their version slots.
        /// </summary>
        public OpenCleanerHandle[] CleanerHandles
        {
            get => this._cleanerHandles;
            private set
            {
                if (Object.Equals(this._cleanerHandles, value))
                {
                    return;
                }

                // Old handles are disposed here, so no other code should keep using an array after
                // it has been replaced.
                if (this._cleanerHandles is not null)
                {
                    for (var loop = 0; loop < this._cleanerHandles.Length; loop++)
                    {
                        this._cleanerHandles[loop].DataCleaner.CleanerChanged -= _DataStream_CleanerChanged;
                        this._cleanerHandles[loop].Dispose();
                    }
                }

                this._cleanerHandles = value;
                // Versions stay index-aligned with the handles; both are null together or have the
                // same length.
                this._cleanerVersions = null;

                if (this._cleanerHandles is not null)
                {
                    this._cleanerVersions = new Int32[this._cleanerHandles.Length];

                    for (var loop = 0; loop < this._cleanerHandles.Length; loop++)
                    {
                        // -1 makes the next timer tick treat each new handle as changed, as long
                        // as its ChangeCount isn't -1, so the data is reprocessed with the new
                        // cleaners.
                        this._cleanerVersions[loop] = -1;

                        this._cleanerHandles[loop].DataCleaner.CleanerChanged += _DataStream_CleanerChanged;
                    }
                }

                this.RaisePropertyChanged(nameof(CleanerHandles));

                // The side panel gets the new handles right away so its cell view uses the same
                // cleaners as processing.
                this.CellChange_UpdateLinks();
            }
        }

        /// <summary>
        /// Last ChangeCount the timer saw for each handle, at the same index as in _cleanerHandles.
        /// </summary>
        private Int32[] _cleanerVersions = null;
        /// <summary>
        /// Set by the JobChanged handler and consumed by the timer, so handles are rebuilt on the
        /// timer rather than inside the event.
        /// </summary>
        private Boolean _refreshCleaners = false;

        /* Vars for parameters */
        private PreviewParameters _previewParameters = null;

        /// <summary>
        /// Moving to new parameters moves both collection-changed subscriptions to the new
        /// document, so old documents stop notifying this view model.
        /// </summary>
        public PreviewParameters Parameters
        {
            get => this._previewParameters;
            set
            {
                if (Object.Equals(this._previewParameters, value))
                {
                    return;
                }

                if (this._previewParameters is not null)
                {
                    this._previewParameters.Document.OpenJobs.CollectionChanged -= OpenJobs_CollectionChanged;
                    this._previewParameters.Document.OpenCleaners.CollectionChanged -= OpenCleaners_CollectionChanged;
                }

                this._previewParameters = value;

                if (this._previewParameters is not null)
                {
                    this._previewParameters.Document.OpenJobs.CollectionChanged += OpenJobs_CollectionChanged;
                    this._previewParameters.Document.OpenCleaners.CollectionChanged += OpenCleaners_CollectionChanged;
                }

                this.RaisePropertyChanged(nameof(FilesJobEnabled));
                this.Window_UpdateHeaders();
            }
        }

        /// <summary>
        /// Null whenever no parameters are set; most callers use null-conditional access for that
        /// reason.
        /// </summary>
        public IDocumentContainer Document => this._previewParameters?.Document;

        /* Vars for source grid */
        private readonly PreviewSourceGridModel _sourceGridModel = new PreviewSourceGridModel();

        public PreviewSourceGridModel SourceTable { get => this._sourceGridModel; }

        private readonly TextDocument _sourceDocument = new TextDocument();

        public TextDocument SourceDocument { get => this._sourceDocument; }

        /// <summary>
        /// A changed source selection is mapped onto the processed grid through
        /// CellChange_SyncTarget.
        /// </summary>
        private CellSelection _stageCellLocation = new CellSelection();

        public CellSelection StageCellCurrent
        {
            get => this._stageCellLocation;
            set
            {
                if (this.SetAndNotify(ref this._stageCellLocation, value))
                {
                    this.CellChange_SyncTarget(this._stageCellLocation);
                }
            }
        }

        /* Vars for target grid */
        private readonly PreviewTargetGridModel _targetGridModel = new PreviewTargetGridModel();

        public PreviewTargetGridModel PreviewTable { get => this._targetGridModel; }

        private readonly TextDocument _previewDocument = new TextDocument();

        public TextDocument PreviewDocument { get => this._previewDocument; }

        private CellSelection _previewCellLocation = null;

        /// <summary>
        /// A changed processed selection refreshes the side panel and maps back to the source grid;
        /// each setter only syncs when SetAndNotify reports a change, which stops the two grids
        /// from updating each other forever once the mapped selection is already current.
        /// </summary>
        public CellSelection PreviewCellCurrent
        {
            get => this._previewCellLocation;
            set
            {
                if (this.SetAndNotify(ref this._previewCellLocation, value))
                {
                    // Skips the side panel and sync when there is no processed table or the
                    // selection is empty, since both need a cell to index into.
                    if ((this._targetGridModel.DataSource is not null) && (this._previewCellLocation.IsEmpty() == false))
                    {
                        this.CellChange_Clear();
                        this.CellChange_UpdateMessage();
                        this.CellChange_Update(this._previewCellLocation);
                        this.CellChange_SyncSource(this._previewCellLocation);
                    }
                }
            }
        }

        /* Vars for loading background */
        private String _statusMessageSource = String.Empty;

        /// <summary>
        /// Null is stored as an empty string, so HaveStatusMessageSource only has to test for
        /// empty.
        /// </summary>
        public String StatusMessageSource
        {
            get => this._statusMessageSource;
            set
            {
                var before_length = this._statusMessageSource.Length;

                value = value ?? String.Empty;

                if (this.SetAndNotify(ref this._statusMessageSource, value))
                {
                    // HaveStatusMessageSource is raised only when emptiness flips: going from
                    // empty to an error raises it, while replacing one error with another does
                    // not.
                    if ((before_length != 0 && this._statusMessageSource.Length == 0) || (before_length == 0 && this._statusMessageSource.Length != 0))
                    {
                        this.RaisePropertyChanged(nameof(HaveStatusMessageSource));
                    }
                }
            }
        }
        public InvertableBool HaveStatusMessageSource => !String.IsNullOrEmpty(this._statusMessageSource);

        private ITracker _trackerLoadSourceDocument = null;

        /// <summary>
        /// Shows the first running tracker in this order: source text load, table load, then
        /// processing.
        /// </summary>
        public ITracker TaskBackground => _trackerLoadSourceDocument ?? this._trackerLoadSourceTable ?? this._trackerDataProcess;
        public ITracker TaskLoadSourceDocument
        {
            get => this._trackerLoadSourceDocument;
            set
            {
                if (this.SetAndNotify(ref this._trackerLoadSourceDocument, value))
                {
                    this.RaisePropertyChanged(nameof(IsLoadingData));
                    this.RaisePropertyChanged(nameof(TaskBackground));
                }
            }
        }

        private ITracker _trackerLoadSourceTable = null;

        public ITracker TaskLoadSourceTable
        {
            get => this._trackerLoadSourceTable;
            set
            {
                if (this.SetAndNotify(ref this._trackerLoadSourceTable, value))
                {
                    this.RaisePropertyChanged(nameof(IsLoadingData));
                    this.RaisePropertyChanged(nameof(TaskBackground));
                }
            }
        }
        /// <summary>
        /// Only the table load tracker is consulted: no tracker counts as not loading, otherwise it
        /// counts as loading until the tracker completes.
        /// </summary>
        public InvertableBool IsLoadingData => !this._trackerLoadSourceTable?.IsCompleted() ?? false;

        /// <summary>
        /// Set by the load command and by a descriptor change; the next free timer tick clears it
        /// and starts both loads.
        /// </summary>
        private Boolean _loadDataPending = false;
        /// <summary>
        /// Duration of the last table load, taken from its tracker.
        /// </summary>
        private Int32? _intLoadDataTime = null;

        private ITracker _trackerDataProcess = null;

        public ITracker TaskProcessData
        {
            get => this._trackerDataProcess;
            set
            {
                if (this.SetAndNotify(ref this._trackerDataProcess, value))
                {
                    this.RaisePropertyChanged(nameof(IsProcessingData));
                    this.RaisePropertyChanged(nameof(TaskBackground));
                }
            }
        }
        /// <summary>
        /// Same rule as IsLoadingData, applied to the processing tracker.
        /// </summary>
        public InvertableBool IsProcessingData => !this._trackerDataProcess?.IsCompleted() ?? false;

        /// <summary>
        /// Duration of the last processing run, read by ProcessingTime and RowsPerSecond and
        /// treated as milliseconds.
        /// </summary>
        private Int32? _intProcessDataTime = null;

        /* Vars for background check */
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
        /// <summary>
        /// The timer marks processing requests here and asks PerformChange on each free tick
        /// whether to start StartProcessData.
        /// </summary>
        private readonly DebounceFlag _flagDataProcess = new DebounceFlag(100);

        public Int32? SourceColumnCount => this._sourceGridModel.DataSource?.Columns.Count;
        public Int32? SourceRowCount => this._sourceGridModel.DataSource?.Rows.Count;
        public Int32? ProcessedColumnCount => this._targetGridModel.DataSource?.Columns.Count;
        public Int32? ProcessedRowCount => this._targetGridModel.DataSource?.Rows.Count;
        /// <summary>
        /// Converts milliseconds to seconds: a stored 1500 gives 1.5.
        /// </summary>
        public Decimal? ProcessingTime => this._intProcessDataTime is not null ? ((Decimal)this._intProcessDataTime) / 1000.0m : null;
        /// <summary>
        /// Rows per second of processed output: 2500 rows in 500 ms gives 2500 / 0.5 = 5000; null
        /// when there is no processed table or the duration isn't positive.
        /// </summary>
        public Decimal? RowsPerSecond => this._targetGridModel.DataSource is not null && this._intProcessDataTime > 0 ? this._targetGridModel.DataSource?.Rows.Count / (((Decimal)this._intProcessDataTime) / 1000.0m) : null;

        /// <summary>
        /// In the designer the timer is never started, so the view model stays inert there.
        /// </summary>
        public WindowPreviewModel()
        {
            if (!BaseCoreViewModel.InDesignMode())
            {
                this._timerUpdate.Tick += this._timerUpdate_Tick;
                this._timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
                this._timerUpdate.IsEnabled = true;
            }

            this.Window_UpdateTitle();
        }

        /// <summary>
        /// Clearing handles, descriptor and container runs through their setters, so subscriptions
        /// are removed and handles disposed before the base cleanup.
        /// </summary>
        protected override void DisposeObject()
        {
            if (!BaseCoreViewModel.InDesignMode())
            {
                this._timerUpdate.Tick -= this._timerUpdate_Tick;
                this._timerUpdate.IsEnabled = false;
            }

            this.CleanerHandles = null;
            this.PreviewDescriptor = null;
            this.JobContainer = null;

            base.DisposeObject();
        }

        /// <summary>
        /// State tied to the old zone is dropped before the zone switches, including the disposal
        /// of cleaner handles.
        /// </summary>
        protected override void OnZoneChanging()
        {
            if (this.Zone is not null)
            {
                this.CleanerHandles = null;
                this.PreviewDescriptor = null;
                this.JobContainer = null;
            }

            base.OnZoneChanging();
        }

        /// <summary>
        /// Registers this view model in the new zone's registry.
        /// </summary>
        protected override void OnZoneChanged()
        {
            if (this.Zone is not null)
            {
                this.Zone.Registery.Set(this);
            }

            base.OnZoneChanged();
        }

        public Boolean ConfirmClose()
        {
            return true;
        }

        /// <summary>
        /// Runs every 50 ms on the dispatcher thread, so the work below does not race with the
        /// completion handlers that are also dispatched there.
        /// </summary>
        private void _timerUpdate_Tick(Object sender, EventArgs e)
        {
            // With no document or no preview container panel nothing is polled, including the
            // cleaner versions.
            if (this.Document?.SidePanelCurrent is not ISidePanelPreviewContainer panel)
            {
                return;
            }

            /* Check if the descriptor changed in the document
             * */
            if (!Object.Equals(panel?.PreviewDescriptor?.ID, this.PreviewDescriptor?.ID) ||
                !Object.Equals(panel?.PreviewDescriptor?.Created, this.PreviewDescriptor?.Created))
            {
                if (panel is not null)
                {
                    // Uses the panel's own job container and otherwise falls back to the
                    // document's current page when that page is a job container.
                    this.JobContainer = panel.JobContainer ?? this.Document?.PageCurrent as IJobContainer;
                    // Stores the panel descriptor's Clone() result; change detection compares only
                    // ID and Created, so other edits to the panel's descriptor do not trigger a
                    // reload.
                    this.PreviewDescriptor = panel?.PreviewDescriptor?.Clone();
                }
                else
                {
                    this.JobContainer = null;
                    this.PreviewDescriptor = null;
                }

                // A new descriptor means both the source text and the table must be reloaded
                // before any processing.
                this._loadDataPending = true;

                _flagDataProcess.MarkChangeImmediate();
            }

            /* Process rules if there are any updates to the cleaners
             * */
            if (this._cleanerHandles is not null)
            {
                for (var loop = 0; loop < this._cleanerHandles.Length; loop++)
                {
                    // Version polling is what turns cleaner edits into reprocessing: each handle
                    // whose ChangeCount moved records the new value and marks the debounce flag.
                    if (this._cleanerHandles[loop].DataCleaner.ChangeCount != this._cleanerVersions[loop])
                    {
                        this._cleanerVersions[loop] = this._cleanerHandles[loop].DataCleaner.ChangeCount;

                        this._flagDataProcess.MarkChange();
                    }
                }
            }

            // Rebuilds handles after a job's cleaner references changed; the new handles start at
            // version -1, so a later tick marks processing.
            if (this._refreshCleaners)
            {
                this._refreshCleaners = false;

                this.CleanerHandles = this.Document?.ResolveJobCleaners(this._jobRules).ToArray();
            }

            /* Update document
             * */
            if ((this._trackerLoadSourceTable is null) &&
                (this._trackerDataProcess is null))
            {
                // Loading takes priority and skips PerformChange on this tick; since a load also
                // marks the flag, processing runs only after the table load ends and reads the new
                // source rows.
                if (_loadDataPending)
                {
                    _loadDataPending = false;

                    //Load from source
                    this.StartLoadSourceDocument();
                    //Load actual info
                    this.StartLoadSourceTable();
                }
                else if (_flagDataProcess.PerformChange())
                {
                    // Processing always reads the source grid's current table, so it must not
                    // start while a table load is running, which the enclosing condition ensures.
                    this.StartProcessData();
                }
            }
        }

        /* FUNCTIONS FOR EVENTS
         * */
        private void OpenJobs_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Opening or closing jobs changes whether the job button is enabled and what the side
            // panel links to.
            this.RaisePropertyChanged(nameof(FilesJobEnabled));
            this.CellChange_UpdateLinks();
        }

        private void OpenCleaners_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            this.CellChange_UpdateLinks();
        }

        /// <summary>
        /// Only additions, removals or changes in a job's cleaner references matter; they set the
        /// flag so the timer rebuilds the handles.
        /// </summary>
        private void _jobRules_JobChanged(JobRules sender, JobChangeEventArgs args)
        {
            if (args.Container is CleanerReferenceCollection)
            {
                switch (args.Action)
                {
                    case JobChangeAction.Add:
                    case JobChangeAction.Remove:
                    case JobChangeAction.Change:
                    {
                        this._refreshCleaners = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed on every handle; changes to a cleaner are found by the ChangeCount polling in
        /// the timer.
        /// </summary>
        private void _DataStream_CleanerChanged(Object sender, DataApp.Shared.Engine.DataClean.Events.CleanerChangeEventArgs args)
        {
        }

        /* THREAD CODE FOR LOADING SOURCE DOCUMENT
         * */
        private void StartLoadSourceDocument()
        {
            // The guard reads only the table load tracker, so the text load is started alongside
            // the table load that follows it.
            if (this.IsLoadingData == false)
            {
                // Only text sources get a raw text view; other sources leave the source document
                // empty.
                if (this._fileCleanPreview?.Source is ISourceDescriptorText sourceText)
                {
                    // Reads at most _previewRowCount lines, the same limit as the table load.
                    var loadParams = new LoadSourceTextParams()
                    {
                        Source = sourceText, LineCount = this._previewRowCount
                    };

                    this.TaskLoadSourceDocument = Messenger.Start<LoadSourceTextAction, LoadSourceTextParams, LoadSourceTextResult>(
                        loadParams,
                        this.AsyncLoadSourceDocumentComplete);
                }
                else
                {
                    this._sourceDocument.Text = String.Empty;
                }

                // The shown cell becomes invalid once the data reloads, so the side panel is
                // cleared and shows its hint.
                this.CellChange_Clear();
                this.CellChange_UpdateMessage();

                this.Window_UpdateHeaders();
            }
        }

        private void CancelLoadSourceDocument()
        {
            this._trackerLoadSourceTable?.Cancel();
        }

        /// <summary>
        /// Messenger may call this from any thread; BeginInvoke queues the result onto the
        /// application dispatcher so the document is only changed there.
        /// </summary>
        private void AsyncLoadSourceDocumentComplete(ITracker<LoadSourceTextResult> tracker)
        {
            var action = new Action<ITracker<LoadSourceTextResult>>(this.SyncLoadSourceDocumentComplete);

            Application.Current.Dispatcher.BeginInvoke(action, tracker);
        }

        private void SyncLoadSourceDocumentComplete(ITracker<LoadSourceTextResult> tracker)
        {
            // Clearing the tracker first keeps TaskBackground and IsLoadingData accurate even if
            // reading the result fails.
            this.TaskLoadSourceDocument = null;

            try
            {
                LoadSourceTextResult parsedParams = null;

                parsedParams = tracker.Result;
                if (parsedParams is not null)
                {
                    this._sourceDocument.Text = parsedParams.Result;
                }
                else
                {
                    this._sourceDocument.Text = String.Empty;
                }
            }
            catch (Exception error)
            {
                // A failed or cancelled load leaves an empty text view instead of stale text from
                // a previous source.
                this._sourceDocument.Text = String.Empty;
            }

            this.Window_UpdateHeaders();
        }

        /* THREAD CODE FOR LOADING SOURCE INTO TABLE
         * */
        private void StartLoadSourceTable()
        {
            // Skipped while a table load is still running, so at most one table load tracker
            // exists at a time.
            if (this.IsLoadingData == false)
            {
                if (this._fileCleanPreview?.Source is not null)
                {
                    // The table holds at most _previewRowCount rows, and processing works only on
                    // these rows.
                    var loadParams = new LoadBufferTableParams()
                    {
                        Source = this._fileCleanPreview.Source,
                        RowCount = this._previewRowCount,
                    };

                    this.TaskLoadSourceTable = Messenger.Start<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(
                        loadParams,
                        this.AsyncLoadSourceTableComplete);
                }
                else
                {
                    // With no source the grid is emptied at once and no tracker is created.
                    this._sourceGridModel.DataSource = null;
                }

                this.CellChange_Clear();
                this.CellChange_UpdateMessage();

                this.Window_UpdateHeaders();
            }
        }

        private void CancelLoadSourceTable()
        {
            this._trackerLoadSourceTable?.Cancel();
        }

        private void AsyncLoadSourceTableComplete(ITracker<LoadBufferTableResult> tracker)
        {
            var action = new Action<ITracker<LoadBufferTableResult>>(this.SyncLoadSourceTableComplete);

            // The duration is stored before dispatching.
            this._intLoadDataTime = tracker.Duration;

            Application.Current.Dispatcher.BeginInvoke(action, tracker);
        }

        private void SyncLoadSourceTableComplete(ITracker<LoadBufferTableResult> tracker)
        {
            // Clearing the tracker reopens the timer's start condition, letting the pending
            // processing run on the next tick.
            this.TaskLoadSourceTable = null;

            try
            {
                LoadBufferTableResult parsedParams = null;

                parsedParams = tracker.Result;
                if (parsedParams is not null)
                {
                    this._sourceGridModel.DataSource = parsedParams.Result;
                }
                else
                {
                    this._sourceGridModel.DataSource = null;
                }

                // A successful read clears any earlier error banner.
                this.StatusMessageSource = String.Empty;
            }
            catch (Exception error)
            {
                // Reading tracker.Result is where a load failure shows up; its message goes to the
                // status banner and the grid is emptied.
                this.StatusMessageSource = "Unable to fetch source:\n" + error.Message;

                this._sourceGridModel.DataSource = null;
            }

            // Columns are re-measured for every outcome and the counts are raised because they are
            // computed from DataSource.
            this._sourceGridModel.AutoSizeColumns(insertDivider: true);
            this.RaisePropertyChanged(nameof(SourceColumnCount));
            this.RaisePropertyChanged(nameof(SourceRowCount));

            this.Window_UpdateHeaders();
        }

        /* THREAD CODE FOR PROCESSING DATA
         * */
        private void StartProcessData()
        {
            // Skipped while processing is running; the timer also prevents this by checking the
            // tracker first.
            if (this.IsProcessingData == false)
            {
                if (this._fileCleanPreview is not null)
                {
                    // Passes each handle's DataCleaner in handle order.
                    var cleanerParams = this._cleanerHandles?.Select(hand => hand.DataCleaner).ToArray();
                    if (cleanerParams is null)
                    {
                        // With no resolved handles an empty rule set is used, so the preview still
                        // produces output in the target format.
                        cleanerParams = new DataCleanRules[] { this._dataCleanerEmpty };
                    }

                    // The source is the in-memory buffer table already shown in the source grid,
                    // not the original source, so the preview processes at most the loaded rows.
                    var processParams = new ProcessPreviewTableParams()
                    {
                        Source = new BufferSourceDescriptor(
                            new BufferTableSourceContainer()
                            {
                                BufferTable = this._sourceGridModel.DataSource,
                            },
                            new BufferSourceInstance()),
                        Target = this._fileCleanPreview.Target,
                        DataCleaners = cleanerParams,
                    };

                    // The tracker is stored before the completion can arrive, so IsProcessingData
                    // is true while the run is in progress.
                    this.TaskProcessData = Messenger.Start<ProcessPreviewTableAction, ProcessPreviewTableParams, ProcessPreviewTableResult>(
                        processParams,
                        this.AsyncProcessDataComplete);
                }
                else
                {
                    // Without a descriptor both processed views are emptied directly.
                    this.PreviewTable.DataSource = null;
                    this.PreviewDocument.Text = String.Empty;
                }

                this.CellChange_Clear();
                this.CellChange_UpdateMessage();

                this.Window_UpdateHeaders();
            }
        }

        private void CancelProcessData()
        {
            this._trackerDataProcess?.Cancel();
        }

        /// <summary>
        /// Runs wherever Messenger invokes it; any exception from reading the result is caught and
        /// turned into a null result before dispatching.
        /// </summary>
        private void AsyncProcessDataComplete(ITracker<ProcessPreviewTableResult> tracker)
        {
            ProcessPreviewTableResult parsedParams = null;

            try
            {
                parsedParams = tracker.Result;
            }
            catch (Exception error)
            {
            }

            var action = new Action<ProcessPreviewTableResult>(this.SyncProcessDataComplete);

            this._intProcessDataTime = tracker.Duration;

            // Only the result object crosses to the dispatcher thread, not the tracker.
            Application.Current.Dispatcher.BeginInvoke(action, parsedParams);
        }

        private void SyncProcessDataComplete(ProcessPreviewTableResult sourceResult)
        {
            // Clearing the tracker first reopens the timer's start condition for the next load or
            // processing run.
            this.TaskProcessData = null;

            if (sourceResult is not null)
            {
                this._targetGridModel.DataSource = sourceResult.ResultTable;
                this._previewDocument.Text = sourceResult.ResultText;
            }
            else
            {
                // A null result, which includes failures, empties the processed grid.
                this._targetGridModel.DataSource = null;
            }

            // Column widths and all four statistics are refreshed after every run because they are
            // computed from the new table and duration.
            this._targetGridModel.AutoSizeColumns(insertDivider: true);
            this.RaisePropertyChanged(nameof(ProcessedColumnCount));
            this.RaisePropertyChanged(nameof(ProcessedRowCount));
            this.RaisePropertyChanged(nameof(ProcessingTime));
            this.RaisePropertyChanged(nameof(RowsPerSecond));

            this.Window_UpdateHeaders();
        }

        /* Window Functions
         * */
        private void Window_UpdateTitle()
        {
            this.InstanceTitle = WelmeLio.ApplicationCore.WPF.Helper.TitleHelper.MakeApplicationTitle(
                "Garridor Data Stream",
                "Preview");
        }

        /// <summary>
        /// Titles look like "Source: name - 1000 rows" or "Processed (No Cleaner): name -
        /// processing" and fall back to "No Source" while no source is set.
        /// </summary>
        private void Window_UpdateHeaders()
        {
            if (this._fileCleanPreview?.Source is null)
            {
                this.TableSourceTitle = "No Source";
                this.TableProcessedTitle = "No Source";

                return;
            }

            var titleSource = "Source";
            var titleProcess = "Processed";

            // A table still on screen while a load runs shows "loading" rather than its old row
            // count.
            if ((this.SourceTable.DataSource is not null) && !this.IsLoadingData)
            {
                this.TableSourceTitle = $"{titleSource}: {this._fileCleanPreview?.TargetName} - {this.SourceTable.DataSource.Rows.Count} rows";
            }
            else
            {
                this.TableSourceTitle = $"{titleSource}: {this._fileCleanPreview?.TargetName} - loading";
            }

            /* No rules */
            if (this.CleanerHandles is null)
            {
                // The suffix flags that the processed table was made with the empty rule set.
                titleProcess += " (No Cleaner)";
            }

            if ((this.PreviewTable.DataSource is not null) && !this.IsProcessingData)
            {
                this.TableProcessedTitle = $"{titleProcess}: {this._fileCleanPreview?.TargetName} - {this.PreviewTable.DataSource.Rows.Count} rows";
            }
            else
            {
                this.TableProcessedTitle = $"{titleProcess}: {this._fileCleanPreview?.TargetName} - processing";
            }
        }

        /// <summary>
        /// Maps a processed-grid selection to the same column and row in the source grid by ID,
        /// because cleaners can drop or reorder rows and columns so positions differ.
        /// </summary>
        private void CellChange_SyncSource(CellSelection cellSelection)
        {
            if (this._sourceGridModel.DataSource is null)
            {
                return;
            }

            // Only the top-left cell of the selection is mapped.
            var cellBounds = cellSelection.Bounds;
            var column = this._targetGridModel.DataSource.Columns[cellBounds.LeftColumn];
            var row = this._targetGridModel.DataSource.Rows[cellBounds.TopRow];
            var columnIndex = this._sourceGridModel.DataSource.Columns.FindIDIndex(column.ID);
            var rowIndex = this._sourceGridModel.DataSource.Rows.FindIDIndex(row.ID);

            // A column or row whose ID is not found in the source table, for example a column that
            // exists only in the processed output, leaves the source selection unchanged.
            if ((columnIndex == -1) ||
                (rowIndex == -1))
            {
                return;
            }

            var locationCell = new Cell(columnIndex, rowIndex);

            // Setting StageCellCurrent calls CellChange_SyncTarget, which maps back to the cell
            // that is already selected, so SetAndNotify reports no change there.
            this.StageCellCurrent = new CellSelection(locationCell);

            this._sourceGridModel.ScrollModelIntoView(locationCell);
        }

        /// <summary>
        /// Mirror of CellChange_SyncSource: a source cell is found in the processed table by column
        /// and row ID, and nothing happens when either ID is not found there.
        /// </summary>
        private void CellChange_SyncTarget(CellSelection cellSelection)
        {
            if (this._targetGridModel.DataSource is null)
            {
                return;
            }

            var cellBounds = cellSelection.Bounds;
            var column = this._sourceGridModel.DataSource.Columns[cellBounds.LeftColumn];
            var row = this._sourceGridModel.DataSource.Rows[cellBounds.TopRow];
            var columnIndex = this._targetGridModel.DataSource.Columns.FindIDIndex(column.ID);
            var rowIndex = this._targetGridModel.DataSource.Rows.FindIDIndex(row.ID);

            if ((columnIndex == -1) ||
                (rowIndex == -1))
            {
                return;
            }

            var locationCell = new Cell(columnIndex, rowIndex);

            this.PreviewCellCurrent = new CellSelection(locationCell);

            this._targetGridModel.ScrollModelIntoView(locationCell);
        }

        /// <summary>
        /// Only an ISidePanelCellChanges panel receives the rules and handles, and it is called
        /// again whenever either of them or the open collections change.
        /// </summary>
        private void CellChange_UpdateLinks()
        {
            if (this.SidePanelCurrent is ISidePanelCellChanges panel)
            {
                panel.JobRules = this.JobRules;
                panel.CleanerHandles = this._cleanerHandles;
            }
        }

        /// <summary>
        /// Needs a processed table, cleaner handles, a selection and a cell-changes panel; if any
        /// is missing the panel is left as it is.
        /// </summary>
        private Boolean CellChange_Update(CellSelection cellSelection)
        {
            if (this._targetGridModel.DataSource is null ||
                this.CleanerHandles is null ||
                cellSelection == (CellSelection)null ||
                this.SidePanelCurrent is not ISidePanelCellChanges panel)
            {
                return false;
            }

            // As in the sync methods, the top-left cell of the selection is what the panel
            // receives.
            var cellBounds = cellSelection.Bounds;
            var column = this._targetGridModel.DataSource.Columns[cellBounds.LeftColumn];
            var row = this._targetGridModel.DataSource.Rows[cellBounds.TopRow];

            //Update the contents
            panel.SetCell(this._targetGridModel.DataSource, column, row);

            return false;
        }

        /// <summary>
        /// Called before every load or processing run, because row and column positions in the old
        /// table stop matching once new data arrives.
        /// </summary>
        private void CellChange_Clear()
        {
            if (this.SidePanelCurrent is ISidePanelCellChanges panel)
            {
                panel.ClearCell();
            }
        }

        /// <summary>
        /// The first missing prerequisite decides the hint: no source table, then no cleaners, then
        /// no selected cell; when all are present the panel gets an empty message.
        /// </summary>
        private void CellChange_UpdateMessage()
        {
            if (this.SidePanelCurrent is ISidePanelCellChanges panel)
            {
                var message = String.Empty;

                if (this._sourceGridModel.DataSource is null)
                {
                    message = "Please select a valid source";
                }
                else if (this.CleanerHandles is null)
                {
                    message = "Please select a Data Cleaner";
                }
                else if (this._previewCellLocation is null || this._previewCellLocation.IsEmpty())
                {
                    message = "Please select a cell";
                }

                panel.UpdateMessage(message);
            }
        }
    }
}
