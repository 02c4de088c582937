/*
 * Drives the job-execution window. Given parameters that hold a document and a job container, it
 * copies the job's rule lists into bindable collections, resolves and owns cleaner handles, and
 * checks whether the job has enough executable rules to run. Start runs a file search through the
 * messenger, and its result is handed to the UI dispatcher. The found tasks are checked for
 * conflicts and queued on the execute manager, then polled by a 50 ms dispatcher timer that
 * updates the status text until no task is active. IsProcessing is derived from the search tracker
 * and the active count, and it gates the start, stop and close commands.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.WPFGUI.Model;
using DataStream.Engine.Actions.Process;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.OutputLogger.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.WPFGUI.WindowView.ExecuteJob.Parameters;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using static WelmeLio.ApplicationCore.WPF.Helper.EnvironmentHelper;
using WelmeLio.Core.IO.Common;

namespace DataStream.WPFGUI.WindowView.ExecuteJob;
public class WindowExecuteJobModel : BaseWindowViewModel
{
    #region Fields

    private string _strInstanceTitle = "Garridor Data Stream - Execute Job";

    #endregion

    #region Fields_Internal

    /// <summary>
    /// Set in the constructor from the licence mode. In lite mode the file search is capped at 3
    /// tasks, and the execute manager is created with the same flag.
    /// </summary>
    private bool _liteMode = true;
    private ExecuteJobParameters _executeParameters;
    private JobRules _jobRules;
    private OpenCleanerHandle[] _cleanerHandles;

    private int _pageIndex = 0;
    private ObservableCollection<RuleSource_Base> _sourceContainers;
    private ObservableCollection<RuleProfile_Base> _sourceProfiles;
    private ObservableCollection<CleanerReference> _cleanerReferences;
    private ObservableCollection<RuleOutput_Base> _outputContainers;
    private ObservableCollection<RuleFormat_Base> _outputFormats;
    private ObservableCollection<RuleLogger_Base> _outputLoggers;

    private JobExecutor _jobExecutor;

    private ITracker _trackerProcess;

    /// <summary>
    /// Holds the tasks from the last search; SyncFindFilesComplete reloads it and the timer polls
    /// it.
    /// </summary>
    private readonly BoundCollection<FileCleanTask> _listFilesCleaned = new BoundCollection<FileCleanTask>();
    private readonly JobExecuteManager _jobExecuteManager;

    private string _statusMessage = string.Empty;

    /// <summary>
    /// Null when idle and 0 or more while tasks are queued. Together with TaskTrack, it keeps
    /// IsProcessing true from the end of the search until the last task stops being active.
    /// </summary>
    private int? _activeCount = null;

    /// <summary>
    /// Result of CheckJobCanRun; false disables the start command.
    /// </summary>
    private bool _canExecuteJob = true;

    private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

    private RelayCommand _relayCmdProcessStart;
    private RelayCommand _relayCmdProcessStop;

    #endregion

    #region Constructor

    public WindowExecuteJobModel()
    {
        _liteMode = !(AppLicenses.ApplicationMode == ApplicationMode.Full);
        _jobExecuteManager = new JobExecuteManager(_liteMode);

        if (!InDesignMode())
        {
            SettingsLoad();

            // Ticks every 50 ms once processing starts; it stays disabled until
            // SyncFindFilesComplete queues tasks.
            _timerUpdate.Interval = TimeSpan.FromSeconds(0.05);
            _timerUpdate.IsEnabled = false;
            _timerUpdate.Tick += _timerUpdate_Tick;
        }
    }
    protected override void DisposeObject()
    {
        // Setting null disposes any open cleaner handles. Clearing Parameters also resets the old
        // document's lite message to 0 and clears JobRules.
        CleanerHandles = null;
        Parameters = null;

        if (!InDesignMode())
        {
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;
        }

        base.DisposeObject();
    }


    #endregion

    #region Properties - Window

    public string InstanceTitle
    {
        get { return _strInstanceTitle; }
        set { SetAndNotify(ref _strInstanceTitle, value); }
    }

    #endregion

    #region Properties - Levels

    public ExecuteJobParameters Parameters
    {
        get { return _executeParameters; }
        set
        {
            if (!Equals(_executeParameters, value))
            {
                // Make sure there's no messages before updating
                _executeParameters?.Document.UpdateLiteMessage(0);

                // The field is assigned before JobRules, so Document already points at the new
                // container when the JobRules setter resolves cleaners.
                _executeParameters = value;

                // Update the references
                JobRules = _executeParameters?.JobContainer?.JobRules;
                RaisePropertyChanged(nameof(Parameters));
            }
        }
    }

    public JobRules JobRules
    {
        get { return _jobRules; }
        set
        {
            if (!Equals(_jobRules, value))
            {
                _jobRules = value;
                if (_jobRules != null)
                {
                    // Source profiles, cleaner references and output formats keep only their
                    // enabled entries; source containers, output containers and loggers are copied
                    // whole.
                    SourceContainers = new ObservableCollection<RuleSource_Base>(_jobRules.SourceContainers);
                    SourceProfiles = new ObservableCollection<RuleProfile_Base>(_jobRules.SourceProfiles.Where(rule => rule.Enabled));
                    CleanerReferences = new ObservableCollection<CleanerReference>(_jobRules.CleanerReferences.Where(rule => rule.Enabled));
                    OutputContainers = new ObservableCollection<RuleOutput_Base>(_jobRules.OutputContainers);
                    OutputFormats = new ObservableCollection<RuleFormat_Base>(_jobRules.OutputFormats.Where(rule => rule.Enabled));
                    OutputLoggers = new ObservableCollection<RuleLogger_Base>(_jobRules.OutputLoggers);

                    // Replacing the array disposes the previous handles through the CleanerHandles
                    // setter.
                    CleanerHandles = Document.ResolveJobCleaners(_jobRules).ToArray();
                }
                else
                {
                    SourceContainers = null;
                    SourceProfiles = null;
                    CleanerReferences = null;
                    OutputContainers = null;
                    OutputFormats = null;
                    OutputLoggers = null;
                    CleanerHandles = null;
                }

                Window_UpdateTitle();

                // Runs on every change, including a change to null, so the status text and the
                // start command follow the current job.
                CheckJobCanRun();

                RaisePropertyChanged(nameof(JobRules));
            }
        }
    }

    public OpenCleanerHandle[] CleanerHandles
    {
        get { return _cleanerHandles; }
        private set
        {
            if (!Equals(_cleanerHandles, value))
            {
                // Old handles are disposed before the new array is stored. Arrays compare by
                // reference, so assigning the same array instance does nothing.
                if (_cleanerHandles != null)
                {
                    for (int index = 0; index < _cleanerHandles.Length; index++)
                    {
                        _cleanerHandles[index].Dispose();
                    }
                }

                _cleanerHandles = value;

                RaisePropertyChanged(nameof(CleanerHandles));
            }
        }
    }

    public IDocumentContainer Document
    {
        get { return _executeParameters?.Document; }
    }

    public int PageIndex
    {
        get { return _pageIndex; }
        set { SetAndNotify(ref _pageIndex, value); }
    }

    public ObservableCollection<RuleSource_Base> SourceContainers
    {
        get { return _sourceContainers; }
        set { SetAndNotify(ref _sourceContainers, value); }
    }
    public ObservableCollection<RuleProfile_Base> SourceProfiles
    {
        get { return _sourceProfiles; }
        set { SetAndNotify(ref _sourceProfiles, value); }
    }

    public ObservableCollection<CleanerReference> CleanerReferences
    {
        get { return _cleanerReferences; }
        set { SetAndNotify(ref _cleanerReferences, value); }
    }

    public ObservableCollection<RuleOutput_Base> OutputContainers
    {
        get { return _outputContainers; }
        set { SetAndNotify(ref _outputContainers, value); }
    }
    public ObservableCollection<RuleFormat_Base> OutputFormats
    {
        get { return _outputFormats; }
        set { SetAndNotify(ref _outputFormats, value); }
    }
    public ObservableCollection<RuleLogger_Base> OutputLoggers
    {
        get { return _outputLoggers; }
        set { SetAndNotify(ref _outputLoggers, value); }
    }

    #endregion

    #region Properties - Task


    public ITracker TaskTrack
    {
        get { return _trackerProcess; }
        set { SetAndNotify(ref _trackerProcess, value); }
    }

    public BoundCollection<FileCleanTask> FilesCleaned
    {
        get { return _listFilesCleaned; }
    }

    public InvertableBool IsProcessing
    {
        // True while the search tracker exists or while _activeCount has a value. It turns false
        // when the timer finds no active task, or when a search ends without queuing any tasks.
        get { return (InvertableBool)((TaskTrack != null) || _activeCount.HasValue); }
    }

    public string ProcessCommandName
    {
        get { return IsProcessing ? "Stop" : "Start"; }
    }

    public InvertableBool HaveStatusMessage
    {
        get { return !string.IsNullOrEmpty(_statusMessage); }
    }
    public string StatusMessage
    {
        get { return _statusMessage; }
        set
        {
            int intOldLength = _statusMessage.Length;

            // Null is stored as an empty string, so the length checks below never see null.
            value = value ?? string.Empty;
            if (SetAndNotify(ref _statusMessage, value))
            {
                // HaveStatusMessage is raised only when the text switches between empty and
                // non-empty: going from "" to "Searching for Job files" raises it, while going
                // from that to "Found 4 Job files" does not.
                if (((intOldLength != 0) && (_statusMessage.Length == 0)) ||
                    ((intOldLength == 0) && (_statusMessage.Length != 0)))
                {
                    RaisePropertyChanged(nameof(HaveStatusMessage));
                }
            }
        }
    }

    public RelayCommand CommandProcessStart
    {
        // Both commands are created once, on first access, and reused; their can-execute methods
        // read IsProcessing.
        get { return _relayCmdProcessStart ?? (_relayCmdProcessStart = new RelayCommand(ActionProcessStart, ActionCanProcessStart)); }
    }
    public RelayCommand CommandProcessStop
    {
        get { return _relayCmdProcessStop ?? (_relayCmdProcessStop = new RelayCommand(ActionProcessStop, ActionCanProcessStop)); }
    }

    #endregion

    #region Interface Functions - General

    public bool? CompleteOperation(string parameter)
    {
        // Only when idle does it stop the manager, save settings and return true; while processing
        // it returns false and changes nothing. The parameter is not read.
        if (!IsProcessing)
        {
            _jobExecuteManager.StopProcessing();
            SettingsSave();
            return true;
        }

        return false;
    }

    public bool CanCompleteOperation(string parameter)
    {
        return !IsProcessing;
    }

    #endregion

    #region Command - Process

    private void ActionProcessStart(object objParam)
    {
        if (!IsProcessing)
        {
            PageIndex = 1;
            // Lite mode passes 3 as MaximumTasks, and full mode passes null.
            StartFindFiles(_liteMode ? 3 : null);
        }
    }
    private bool ActionCanProcessStart(object objParam)
    {
        if (IsProcessing)
        {
            return false;
        }

        return _canExecuteJob;
    }

    private void ActionProcessStop(object objParam)
    {
        if (IsProcessing)
        {
            CancelProcess();
        }
    }
    private bool ActionCanProcessStop(object objParam)
    {
        return IsProcessing;
    }

    #endregion

    #region Process Time

    private void _timerUpdate_Tick(object sender, EventArgs e)
    {
        // Counts active and terminated tasks after letting each task refresh its state.
        int intActiveCount = 0, intTerminatedCount = 0;

        // Get Information From Tasks
        if (_listFilesCleaned.Count > 0)
        {
            foreach (FileCleanTask task in _listFilesCleaned)
            {
                _ = task.CheckChanged();
                if (ActionState.IsActive(task.Status))
                {
                    ++intActiveCount;
                }
                if (ActionState.IsTerminated(task.Status))
                {
                    ++intTerminatedCount;
                }
            }
        }

        // Check if Complete
        bool bContinue = (intActiveCount > 0);
        // The status text is rewritten on the first tick, whenever the active count changes, and
        // on every tick with nothing active. Example: 10 tasks with 4 active gives "Processing - 6
        // of 10 files processed"; a later tick with 4 still active changes nothing but keeps the
        // timer running.
        if ((!_activeCount.HasValue) || (_activeCount.Value != intActiveCount) || (intActiveCount == 0))
        {
            _activeCount = intActiveCount;

            if (_activeCount.Value > 0)
            {
                StatusMessage = string.Format("Processing - {0} of {1} files processed", _listFilesCleaned.Count - _activeCount, _listFilesCleaned.Count);
                bContinue = true;
            }
            else
            {
                // With no active tasks, the status reads "Complete" if none terminated, and
                // otherwise reports the terminated count. Every task then gets a forced refresh.
                if (intTerminatedCount == 0)
                {
                    StatusMessage = string.Format("Complete - {0} files processed", _listFilesCleaned.Count);
                }
                else
                {
                    StatusMessage = string.Format("Terminated - {0} files not processed", intTerminatedCount);
                }

                foreach (FileCleanTask task in _listFilesCleaned)
                {
                    _ = task.CheckChanged(true);
                }
            }
        }

        // Check if we shouldn't run again
        if (!bContinue)
        {
            // Resetting to null turns IsProcessing false. WPF is then asked to re-query commands,
            // so Start, Stop and Close update, and the timer stops itself.
            _activeCount = null;
            RaisePropertyChanged(nameof(IsProcessing));
            RaisePropertyChanged(nameof(ProcessCommandName));
            CommandManager.InvalidateRequerySuggested();
            _timerUpdate.IsEnabled = false;
        }
    }

    private void StartFindFiles(int? maximumTasks)
    {
        if (IsProcessing)
        {
            return;
        }

        // Builds a fresh executor from the current JobRules; with no JobRules the executor is null
        // and nothing starts.
        InitialiseProcess();
        if (_jobExecutor != null)
        {
            // The search runs through the messenger. Storing its tracker in TaskTrack makes
            // IsProcessing true until SyncFindFilesComplete clears it.
            CreateDescriptorTasksParams taskParams = new CreateDescriptorTasksParams()
            {
                ProcessorExecutor = _jobExecutor,
                MaximumTasks = maximumTasks,
            };

            // Start
            TaskTrack = Messenger
                .Start<CreateDescriptorTasksAction, CreateDescriptorTasksParams, CreateDescriptorTasksResult>(taskParams, AsyncFindFilesComplete);

            RaisePropertyChanged(nameof(IsProcessing));
            RaisePropertyChanged(nameof(ProcessCommandName));
            StatusMessage = "Searching for Job files";
        }
    }
    private void AsyncFindFilesComplete(ITracker<CreateDescriptorTasksResult> tracker)
    {
        CreateDescriptorTasksResult sourceResult = null;
        try
        {
            // Reading Result may throw. Any failure leaves sourceResult null, and
            // SyncFindFilesComplete then reports it as an error finding files.
            sourceResult = tracker.Result;
        }
        catch (Exception)
        {
            // Ignored
        }

        Delegate delComplete = new Action<CreateDescriptorTasksResult>(SyncFindFilesComplete);
        // The remaining work touches bound collections and properties, so it is queued on the
        // application dispatcher.
        _ = Application.Current.Dispatcher.BeginInvoke(delComplete, [sourceResult]);
    }
    private void SyncFindFilesComplete(CreateDescriptorTasksResult sourceResult)
    {
        // Clearing the tracker ends the search phase; IsProcessing stays true only if tasks are
        // queued below.
        TaskTrack = null;

        try
        {
            // Check for Conflicts
            FileCleanConflictCheck conflictCheck = new FileCleanConflictCheck();

            // Load the Files
            _listFilesCleaned.Load(conflictCheck
                .ProcessTasks(sourceResult.TaskList));

            // Tasks are queued only when the conflict check finds none. Otherwise the loaded list
            // stays in FilesCleaned, nothing is queued, and IsProcessing turns false.
            if (!conflictCheck.HasConflicts())
            {
                // Start the Queue
                foreach (FileCleanTask task in _listFilesCleaned)
                {
                    task.QueueTask(_jobExecuteManager);
                }
                // Passes the data cleaners of the open handles, or null when no handles were
                // resolved.
                _jobExecuteManager.StartProcessing(_cleanerHandles?.Select(hand => hand.DataCleaner).ToArray());

                // Setting 0 keeps IsProcessing true until the first tick counts the real active
                // tasks.
                _activeCount = 0;
                _timerUpdate.IsEnabled = true;

                StatusMessage = string.Format("Found {0} Job files", _listFilesCleaned.Count);

                // Update the Document
                _executeParameters.Document.UpdateLiteMessage(sourceResult.TotalTasks);
            }
            else
            {
                StatusMessage = string.Format("Cannot complete the Job because there are {0} file conflicts", conflictCheck.ConflictCount);
            }
        }
        catch (Exception e)
        {
            StatusMessage = "Error finding files (" + e.Message + ")";
        }

        // Update Button States
        RaisePropertyChanged(nameof(IsProcessing));
        RaisePropertyChanged(nameof(ProcessCommandName));
    }

    private void CancelProcess()
    {
        // Only active tasks are cancelled, and each is forced to refresh; the running timer picks
        // up their new state on its next tick.
        foreach (FileCleanTask task in _listFilesCleaned)
        {
            if (ActionState.IsActive(task.Status))
            {
                task.Cancel();
                _ = task.CheckChanged(true);
            }
        }
    }

    #endregion

    #region Check Executable

    private void Window_UpdateTitle()
    {
        string strInstance = string.Empty;
        if (JobRules != null)
        {
            strInstance = JobRules.Name;
        }

        // With no job, the title uses an empty instance name.
        InstanceTitle = TitleHelper.MakeApplicationTitle("Garridor Data Stream", "Execute Job", strInstance, false);
    }

    private void CheckJobCanRun()
    {
        if (JobRules == null)
        {
            StatusMessage = "Cannot run a Job without a Job";
            return;
        }

        StringBuilder strMessage = new StringBuilder();
        // Executability is counted on the full rule lists from JobRules, not on the
        // Enabled-filtered copies held by this model.
        int intSourceContainer = JobRules.SourceContainers.Count(prof => prof.IsExecutable);
        int intSourceProfile = JobRules.SourceProfiles.Count(prof => prof.IsExecutable);
        int intOutputContainer = JobRules.OutputContainers.Count(prof => prof.IsExecutable);
        int intOutputFormat = JobRules.OutputFormats.Count(prof => prof.IsExecutable);

        // Each missing category adds its own message. For example, a job whose only gap is an
        // executable output format gets just the output-format message and cannot start.
        if (intSourceContainer == 0)
        {
            _ = strMessage.Append("A job needs a valid source container", "\r\n");
        }
        if (intSourceProfile == 0)
        {
            _ = strMessage.Append("A job needs at least one valid source profile", "\r\n");
        }
        if (intOutputContainer == 0)
        {
            _ = strMessage.Append("A job needs a valid output container", "\r\n");
        }
        if (intOutputFormat == 0)
        {
            _ = strMessage.Append("A job needs at least one valid output format", "\r\n");
        }

        // An empty message means every check passed, and the same text becomes the status shown in
        // the window.
        _canExecuteJob = (strMessage.Length == 0);
        StatusMessage = strMessage.ToString();
    }


    #endregion

    #region Execution

    private void InitialiseProcess()
    {
        _jobExecutor = JobRules?.CreateExecutor();
    }

    #endregion

    #region Settings

    /// <summary>
    /// SettingsLoad is called from the constructor outside design mode, and SettingsSave from
    /// CompleteOperation when the window completes while idle.
    /// </summary>
    private void SettingsLoad()
    {
    }
    private void SettingsSave()
    {
    }

    #endregion
}
