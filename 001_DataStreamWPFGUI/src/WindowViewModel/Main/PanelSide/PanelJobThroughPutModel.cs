/*
 * A side panel that lists file-clean previews for the job of the current document page and lets
 * the user filter, select and open them. The job follows the current page: it is taken at
 * construction and again whenever a MsgSourceJobChanged message arrives. A new job clears the list
 * and marks a debounce flag. A 50 ms UI timer then starts a background find-descriptors action.
 * Its result is passed back to the UI thread, where a conflict check runs, the search filter is
 * applied, the last selection is restored and the document's count message is updated. The last
 * selected ID is saved in the view settings.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Actions.Preview;
using DataStream.Engine.Job;
using DataStream.Engine.Job.Events;
using DataStream.Engine.Model;
using DataStream.WPFGUI.Messages;
using DataStream.WPFGUI.Shared;
using DataStream.WPFGUI.WindowViewModel.Main.Interface;
using DataStream.WPFGUI.WindowViewModel.Preview.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;
using WelmeLio.Core.MVVM.ViewModelListSync;
using WelmeLio.Core.MVVM.ViewModelListSync.Embellisher;
using WelmeLio.Core.MVVM.ViewModelListSync.Events;
using WelmeLio.Core.Text.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace DataStream.WPFGUI.WindowViewModel.Main.PanelSide;

public class PanelJobThroughPutModel : BaseComponentViewModel, ISidePanelPreviewContainer, ISidePanel
{
    #region Fields

    /// <summary>
    /// The cache is given the job in the JobRules setter, and UpdateProfileIndex reads its
    /// container, profile and format indexes for each row.
    /// </summary>
    private readonly JobIndexCache _profileIndexes = new JobIndexCache();

    private IDocumentContainer _documentContainer = null;

    private IJobContainer _jobContainer = null;              
    private JobRules _jobRules;
    /// <summary>
    /// Holds the full unfiltered result of the last load. It is null until a load completes and
    /// again after a job change; filtering does nothing while it is null.
    /// </summary>
    private List<FileCleanPreview> _listPreviewDescriptors = null;
    /// <summary>
    /// The filtered, sorted and selectable view of the previews, with each preview wrapped in an
    /// ItemSourceFile row.
    /// </summary>
    private readonly BoundItemCollectionSelectSync<long, FileCleanPreview, ItemSourceFile>  _viewPreviewDescriptors
        = new BoundItemCollectionSelectSync<long, FileCleanPreview, ItemSourceFile>(rule => new ItemSourceFile(rule));

    private FileCleanPreview _previewDescriptorCurrent = null;
    /// <summary>
    /// The ID of the last selected preview. It is restored after each reload and kept across
    /// sessions through the view settings.
    /// </summary>
    private long _lastSelectedSource = 0; 

    private string _searchText = string.Empty;

    private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
    /// <summary>
    /// Marked when the job changes and consumed by the timer tick, which then triggers a reload.
    /// </summary>
    private readonly DebounceFlag _flagDataProcess = new DebounceFlag(100);
    private ITracker _trackerLoadList;

    #endregion //Fields

    #region Constructor

    public PanelJobThroughPutModel(ZoneBase modelZone) : base(modelZone)
    {
        // The comparer is set before any load, so every later Load produces sorted rows.
        _viewPreviewDescriptors.SortComparer = new FileCleanPreviewComparer();
        _viewPreviewDescriptors.CollectionChanged += _viewPreviewDescriptors_CollectionChanged;
        _viewPreviewDescriptors.SelectionChanged += _viewPreviewDescriptors_SelectionChanged;

        Zone.Mediator.Register<MsgSourceJobChanged>(this, Handler_MsgSourceJobChanged);

        // The settings and the timer are set up only outside design mode, and DisposeObject
        // applies the same check when tearing the timer down.
        if (!InDesignMode())
        {
            SettingsLoad();
            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
            _timerUpdate.IsEnabled = true;
        }

        // Takes the job of the page that is current when the panel is built; later page switches
        // arrive through Handler_MsgSourceJobChanged.
        JobContainer = Document.PageCurrent as IJobContainer;
    }        

    protected override void DisposeObject()
    {
        if (!InDesignMode())
        {
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;
        }

        _viewPreviewDescriptors.CollectionChanged -= _viewPreviewDescriptors_CollectionChanged; 
        _viewPreviewDescriptors.SelectionChanged -= _viewPreviewDescriptors_SelectionChanged;

        SettingsSave();
        base.DisposeObject();
    }

    #endregion //Constructor

    #region Properties

    public IJobContainer JobContainer
    {
        get { return _jobContainer; }
        set
        {
            // Rules are reread only when a different container is set. A null container gives null
            // rules, which empties the list.
            if (SetAndNotify(ref _jobContainer, value))
            {
                JobRules = _jobContainer?.JobRules;
            }
        }
    }

    public JobRules JobRules
    {
        get { return _jobRules; }
        private set
        {
            // For a new rules object, the handler is moved from the old rules to the new ones. The
            // stale list and view are cleared and the index cache is updated. The debounce mark
            // then lets the timer start a fresh load.
            if (!Equals(_jobRules, value))
            {
                if (_jobRules != null)
                {
                    _jobRules.JobChanged -= _jobRules_JobChanged;
                }

                _jobRules = value;
                _listPreviewDescriptors = null;
                _viewPreviewDescriptors.Clear();

                if (_jobRules != null)
                {
                    _jobRules.JobChanged += _jobRules_JobChanged;
                }

                _profileIndexes.JobRules = value;
                RaisePropertyChanged(nameof(JobRules));
                _flagDataProcess.MarkChange();
            }
        }
    }

    public bool HaveJob => _jobRules != null;

    public FileCleanPreview PreviewDescriptor
    {
        get { return _previewDescriptorCurrent; }
        set
        {
            if (!ReferenceEquals(_previewDescriptorCurrent, value))
            {
                _previewDescriptorCurrent = value;

                // Setting null leaves the last ID in place, so the previous selection can still be
                // restored after the view is cleared.
                if (_previewDescriptorCurrent != null) { _lastSelectedSource = _previewDescriptorCurrent.ID; }
                RaisePropertyChanged(nameof(PreviewDescriptor)); 
            }
        }
    }

    public BoundItemCollectionSelectSync<long, FileCleanPreview, ItemSourceFile> PreviewDescriptors => _viewPreviewDescriptors;

    public ITracker TaskLoadList
    {
        get { return _trackerLoadList; }
        set 
        { 
            if (SetAndNotify(ref _trackerLoadList, value))
            {
                RaisePropertyChanged(nameof(IsLoadingList));
            }
        }
    }

    /// <summary>
    /// Loading means a tracker exists and has not completed. SyncLoadListComplete sets the tracker
    /// back to null, which ends the loading state.
    /// </summary>
    public InvertableBool IsLoadingList => (_trackerLoadList is not null) ? !_trackerLoadList.IsCompleted() : false;

    public IDocumentContainer Document
    {
        get
        {
            _documentContainer ??= Zone.Locate<IDocumentContainer>();
            return _documentContainer;
        }
    }

    public string SearchText
    {
        get { return _searchText; }
        set
        {
            if (SetAndNotify(ref _searchText, value))
            {
                // Refilters the cached full list without starting a new background load.
                UpdateFilteredDescriptors();
            }
        }
    }    

    #endregion //Properties

    #region Public Methods

    public void Refresh(bool forceRefresh)
    {
        // The non-short-circuit | evaluates both operands. A load starts when the view is empty
        // even if forceRefresh is false, for example when there are no rows and forceRefresh is
        // false.
        if (_viewPreviewDescriptors.Count == 0 | forceRefresh)
        {
            StartLoadList();
        }
    }

    #endregion //Public Methods

    #region Event Methods

    private void _jobRules_JobChanged(JobRules sender, JobChangeEventArgs args)
    {
    }        

    #endregion //Event Methods 

    #region Command.ClearSearch

    private RelayCommand _relayCmdSearchClear;

    public RelayCommand CommandSearchClear
    {
        get
        {
            return _relayCmdSearchClear ?? (_relayCmdSearchClear =
                new RelayCommand(ActionSearchClear, ActionCanSearchClear));
        }
    }

    public RelayCommand CommandLoadFiles
    {
        get { return _relayCmdLoadFiles ?? (_relayCmdLoadFiles = new RelayCommand(ActionLoadFiles, CanLoadFiles)); }
    }

    private RelayCommand _relayCmdLoadFiles;

    private void ActionSearchClear(object objParam) => SearchText = string.Empty;

    private bool ActionCanSearchClear(object objParam) => !IsLoadingList && !string.IsNullOrEmpty(_searchText);

    /// <summary>
    /// Force load descriptors.
    /// </summary>
    /// <param name="obj"></param>
    private void ActionLoadFiles(object obj) => Refresh(true);

    /// <summary>
    /// Only when not loading list.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private bool CanLoadFiles(object obj) => IsLoadingList == false;

    #endregion //Command.ClearSearch


    #region Command.ShowPreview

    /// <summary>
    /// Show Preview.
    /// </summary>
    /// <param name="obj">Source File</param>
    private void ActionShowPreview(object obj)
    {
        if (obj is ItemSourceFile viewDescriptor)
        {
            PreviewDescriptor = viewDescriptor.Model;
            // The clicked row becomes the current preview before every mediator recipient is asked
            // to open the preview.
            Zone.Mediator.SendAll(this, new MsgShowPreview { Open = true });
        }
    }

    private bool CanShowPreview(object obj) => obj is ItemSourceFile;

    public RelayCommand CommandShowPreview
    {
        get { return _relayCmdShowPreview ?? (_relayCmdShowPreview = new RelayCommand(ActionShowPreview, CanShowPreview)); }
    }

    private RelayCommand _relayCmdShowPreview;

    #endregion //Command.ShowPreview 

    #region Read Count

    private void _timerUpdate_Tick(object sender, EventArgs e)
    {
        // A reload starts only when no load is running and the debounce flag reports a pending
        // change. A change marked during a load is picked up by a later tick.
        if (!IsLoadingList && _flagDataProcess.PerformChange())
        {
            Refresh(true);
        }
    }

    #endregion //Read Count

    #region Event Handler

    private void _viewPreviewDescriptors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
    }                
    
    private void _viewPreviewDescriptors_SelectionChanged(BoundItemCollectionSync<long, FileCleanPreview, ItemSourceFile> sender, BoundSelectChangeSyncEventArgs<long, FileCleanPreview> args)
    {
        // Only selection events change the current preview; a deselection leaves it as it was.
        if (args.Item != null && args.Item.IsSelected)
        {
            PreviewDescriptor = args.Item.Model;
        }
    }        

    private bool Handler_MsgSourceJobChanged(object sender, MsgSourceJobChanged sourceChanged)
    {
        // If the current page is not a job container, the panel keeps its existing job and the
        // handler returns false.
        var newContainer = Document.PageCurrent as IJobContainer;
        if (newContainer is not null)
        {
            JobContainer = newContainer;
            return true;
        }
        return false;
    }
    #endregion //Event Handler

    #region Methods

    private void StartLoadList()
    {
        // Prevents overlapping loads and does nothing when no job is set.
        if (!IsLoadingList && HaveJob)
        {            
            var parameters = new PreviewFindDescriptorsParams 
            { 
                ProcessorExecutor = JobRules.CreateExecutor() 
            };

            // Storing the tracker makes IsLoadingList true and disables the load and clear-search
            // commands until the completion step clears it.
            TaskLoadList = Messenger.Start<PreviewFindDescriptorsAction, PreviewFindDescriptorsParams, PreviewFindDescriptorsResult>(parameters, AsyncLoadListComplete);
        }
    }

    /// <summary>
    /// We completed the background task to load sources.<br/>
    /// Perform the execution on the UI thread.
    /// </summary>
    /// <param name="tracker"></param>
    private void AsyncLoadListComplete(ITracker<PreviewFindDescriptorsResult> tracker)
    {
        PreviewFindDescriptorsResult results = null;

        // An exception from Result is swallowed and leaves results null. The UI-thread step still
        // runs, so the loading state is cleared.
        try
        {
            results = tracker.Result;
        }
        catch (Exception)
        {
        }

        // The completion callback is not assumed to run on the UI thread, so the view update is
        // queued on the application dispatcher.
        Application.Current.Dispatcher.BeginInvoke(
            new Action<PreviewFindDescriptorsResult>(SyncLoadListComplete), results);
    }

    private void SyncLoadListComplete(PreviewFindDescriptorsResult sourceResult)
    {
        // Cleared first, so the loading state ends even when the load produced no result.
        TaskLoadList = null;

        if (sourceResult is not null)
        {
            var checkConflict = new FileCleanConflictCheck();

            _listPreviewDescriptors = sourceResult.Result;
            // The conflict check runs over the full list before filtering, so hidden rows are
            // checked as well.
            checkConflict.ProcessTasksInline(_listPreviewDescriptors);

            UpdateFilteredDescriptors();
            CheckSelection();

            // Reports the size of the unfiltered list, not the number of rows left by the search
            // filter.
            _documentContainer.UpdateLiteMessage(_listPreviewDescriptors.Count);
        }
    }

    private void UpdateFilteredDescriptors()
    {
        if (_listPreviewDescriptors is null)
            return;

        Func<FileCleanPreview, bool> check;
        if (string.IsNullOrEmpty(_searchText))
        {
            // An empty search matches every preview.
            check = item => true;
        }
        else
        {
            // The search text is turned into an open wildcard and matched against the source
            // location, source name and target name; any one match keeps the row.
            string searchWildCard = _searchText.MakeOpenWildcard();
            check = item => item.SourceLocation.IsWildcardMatch(searchWildCard)
                         || item.SourceName.IsWildcardMatch(searchWildCard)
                         || item.TargetName.IsWildcardMatch(searchWildCard);
        }

        // Load only selected.
        _viewPreviewDescriptors.Load(_listPreviewDescriptors.Where(check), UpdateProfileIndex);
    }
    
    private void CheckSelection()
    {
        if (_viewPreviewDescriptors.Count == 0) 
            return;

        // Tries to restore the last selected ID first. If no row has it, the first row is
        // selected, and through SelectionChanged that row becomes PreviewDescriptor.
        var lastPreview = _viewPreviewDescriptors.Find(file => Equals(file.ID, _lastSelectedSource));
        if (lastPreview is not null)
        {
            _viewPreviewDescriptors.SetSelectedItem(lastPreview);
            return;
        }

        // Pre-select first source.
        _viewPreviewDescriptors[0].IsSelected = true;
    }
    
    private void UpdateProfileIndex(ItemSourceFile sourceFile)
    {
        // Source indexes come from the preview's Source and output indexes from its Target, all
        // through the shared job index cache.
        sourceFile.SourceContainerIndex = _profileIndexes.GetSourceContainerIndex(sourceFile.Model.Source);
        sourceFile.SourceProfileIndex = _profileIndexes.GetSourceProfileIndex(sourceFile.Model.Source);
        sourceFile.OutputContainerIndex = _profileIndexes.GetOutputContainerIndex(sourceFile.Model.Target);
        sourceFile.OutputFormatIndex = _profileIndexes.GetOutputFormatIndex(sourceFile.Model.Target);
    }

    #endregion //Methods

    #region Settings

    private void SettingsLoad()
    {
        // Defaults to 0 when no value is stored.
        _lastSelectedSource = ViewSettings.GetValue<int>("SourceLastSelected", 0);
    }

    private void SettingsSave()
    {
        ViewSettings["SourceLastSelected"] = _lastSelectedSource;
    }

    #endregion //Settings 
}
