/*
 * Main window view model that switches between a home view and four operation types, keeping each
 * operation's settings as a JSON file in the user's Operations folder. Assigning OperationCurrent,
 * directly or through the Showing flags, saves the outgoing operation, loads or creates the
 * incoming one, and rebuilds PanelOperation and PanelCenter. Starting an operation creates an
 * executor with a context that resolves data profiles and has a temp working directory, then
 * queues it on the process monitor popup. A 50 ms DispatcherTimer ages out notifications, polls
 * task status and runs a one-time startup step, and turns itself off when nothing is shown or
 * processing. Other commands open profile editing, options, about, network, version and licence
 * views through ViewManager or messages sent with ModelHelper.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Events;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params;
using DataTools.Engine.Actions.Constant;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor.Shared;
using DataTools.Engine.Operation.Interface;
using DataTools.WPFGUI.Contract;
using DataTools.WPFGUI.Mapper;
using DataTools.WPFGUI.WindowView.Main.Control;
using DataTools.WPFGUI.WindowView.Main.Interface;
using DataTools.WPFGUI.WindowView.Main.Notification.MessageBar;
using DataTools.WPFGUI.WindowView.Main.Notification.Model;
using DataTools.WPFGUI.WindowView.Main.PanelEdit;
using DataTools.WPFGUI.WindowView.Main.PanelOperation;
using DataTools.WPFGUI.WindowView.Options;
using DataTools.WPFGUI.WindowView.Options.Params;
using WelmeLio.ApplicationCore.WPF.Areas.About.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckNetwork.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.CheckVersion.Messages;
using WelmeLio.ApplicationCore.WPF.Areas.ManageLicense.Messages;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataTools.WPFGUI.WindowView.Main
{
    public class WindowMainModel : BaseWindowViewModel, IDocumentContainer
    {
        private RelayCommand _cmdShowInstruction;
        private RelayCommand _relayCmdOperationStart;
        private RelayCommand _relayCmdOperationStop;
        private RelayCommand _cmdShowDataProfilesEdit;
        private RelayCommand _cmdShowOptions;
        private RelayCommand _cmdShowAbout;
        private RelayCommand _cmdCheckNetwork;
        private RelayCommand _cmdCheckVersion;
        private RelayCommand _cmdShowLicenseManage;
        /// <summary>
        /// Found with TryLocate in the constructor, so it can be null; OnViewActivated checks for
        /// null before using it, and dispose clears it.
        /// </summary>
        private IAppUpdateService _appUpdateService;
        private IDataToolsResourceService _sharedResource;
        /// <summary>
        /// Popup model built on the job processor; StartProcessing queues executors through it, and
        /// the timer polls CheckStatus while IsProcessing is true.
        /// </summary>
        private readonly Popup_CurrentProcessModel _taskProcessMonitor;
        private MessageBarHostModel _messageBarHostModel;
        private OperationDefinition_Base _operationCurrent;
        private IPanelOperation _panelOperation;
        private IPanelCenter _panelCenter;

        private string _strInstanceTitle = "Garridor Data Tools";
        /// <summary>
        /// Ticks on the UI thread. The constructor enables it, so the first tick always runs the
        /// startup step. Afterwards it runs only while notifications are shown or a task is
        /// processing, and it is re-enabled wherever those can start.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
        private readonly NotificationCollection _notificationCollection = new NotificationCollection();
        /// <summary>
        /// True until the first timer tick, which clears it and starts the external product service
        /// once; in design mode the timer never starts, so neither does that service.
        /// </summary>
        private bool _checkStartup = true;

        private RelayCommand _cmdCancelOperation;
        private RelayCommand _cmdCloseNotification;

        /// <summary>
        /// Each command property builds its RelayCommand on first read and caches it in the backing
        /// field, so every binding gets the same instance; start, cancel and close also get a
        /// can-execute predicate.
        /// </summary>
        public RelayCommand CommandShowInstruction
        {
            get
            {
                return _cmdShowInstruction ?? (_cmdShowInstruction = new RelayCommand(ActionShowInstruction));
            }
        }
        public ICommand CommandOperationStart
        {
            get
            {
                return _relayCmdOperationStart ?? (_relayCmdOperationStart = new RelayCommand(ActionOperationStart, ActionCanOperationStart));
            }
        }
        public ICommand CommandOperationStop
        {
            get
            {
                return _relayCmdOperationStop ?? (_relayCmdOperationStop = new RelayCommand(ActionOperationStop, ActionCanOperationStop));
            }
        }
        public ICommand CommandActionDataProfilesEdit
        {
            get
            {
                return _cmdShowDataProfilesEdit ?? (_cmdShowDataProfilesEdit = new RelayCommand(ActionDataProfilesEdit));
            }
        }
        public ICommand CommandActionOptions
        {
            get
            {
                return _cmdShowOptions ?? (_cmdShowOptions = new RelayCommand(ActionOptions));
            }
        }
        public ICommand CommandActionAbout
        {
            get
            {
                return _cmdShowAbout ?? (_cmdShowAbout = new RelayCommand(ActionAbout));
            }
        }
        public ICommand CommandCheckNetwork
        {
            get
            {
                return _cmdCheckNetwork ?? (_cmdCheckNetwork = new RelayCommand(ActionCheckNetwork));
            }
        }
        public ICommand CommandCheckVersion
        {
            get
            {
                return _cmdCheckVersion ?? (_cmdCheckVersion = new RelayCommand(ActionCheckVersion));
            }
        }
        public ICommand CommandActionManageLicenses
        {
            get
            {
                return _cmdShowLicenseManage ?? (_cmdShowLicenseManage = new RelayCommand(ActionManageLicenses));
            }
        }

        private void ActionShowInstruction(object obj)
        {
            // Goes through the OperationCurrent setter, which saves the active operation and swaps
            // in the instruction and home panels.
            OperationCurrent = null;
        }
        private void ActionOperationStart(object objParams)
        {
            if (OperationCurrent is null)
            {
                return;
            }
            StartRunOperation();
        }
        private bool ActionCanOperationStart(object objParam)
        {
            if (OperationCurrent is null)
            {
                return false;
            }

            // Start is enabled only when an operation is selected and that operation's own
            // CanExecute returns true.
            return OperationCurrent.CanExecute();
        }
        private void ActionOperationStop(object objParams)
        {
            OperationDefinition_Base operationDefinition = OperationCurrent;
        }
        private bool ActionCanOperationStop(object objParam)
        {
            OperationDefinition_Base operationDefinition = OperationCurrent;
            return false;
        }
        private void ActionDataProfilesEdit(object objParam)
        {
            // The editor receives the shared profile collection and _SaveProfiles as the callback
            // for writing edited profiles back.
            DataProfileEditParams executeJobParameters = new DataProfileEditParams(SharedResources.DataProfiles, _SaveProfiles);
            _ = ViewManager.ShowViewInline<WindowEditDataProfileModel>(this, re => re.Parameters = executeJobParameters);
        }
        private void ActionOptions(object objParam)
        {
            Options_Show();
        }
        private void _SaveProfiles(DataProfileCollection seperatorFormats)
        {
            // Only the valid separator formats from the edited collection are copied into the
            // shared profiles, replacing them through SetFromCopy.
            SharedResources.DataProfiles.SetFromCopy(seperatorFormats.ValidSeparatorFormats());
        }
        private void ActionAbout(object obj)
        {
            _ = ModelHelper.SendMessageBubbleOne(this, new MsgShowAbout(), true);
        }
        private void ActionCheckNetwork(object objParam)
        {
            _ = ModelHelper.SendMessageBubbleOne(this, new MsgShowCheckNetwork(true), true);
        }
        private void ActionCheckVersion(object objParam)
        {
            MsgShowCheckVersion msgCheckVersion = new MsgShowCheckVersion();
            // After the send, msgCheckVersion.Success is read, with null counted as false.
            bool blnAnswer = ModelHelper.SendMessageBubbleOne(this, msgCheckVersion, true);
            if (blnAnswer)
            {
                // When Success is true, the update is flagged to install on close and all windows
                // are closed through the window manager service, if one is located. Otherwise,
                // when the send returned true, the update view is shown.
                if (msgCheckVersion.Success ?? false)
                {
                    IDataToolsWindowManagerService _windowManage = ApplicationInstance.Current.Services.Locate<IDataToolsWindowManagerService>();
                    _appUpdateService.InstallOnClose= true;
                    _windowManage?.CloseAllWindows();
                    return;
                }

                _appUpdateService.ShowUpdate();
            }
        }
        private void ActionManageLicenses(object obj)
        {
            _ = ModelHelper.SendMessageBubbleOne(this, new MsgShowManageLicenses(), true);
        }
        public void StartRunOperation()
        {
            if (OperationCurrent is null)
            {
                return;
            }

            // Checked again because this method is public and can be called without going through
            // the start command's can-execute predicate.
            if (!OperationCurrent.CanExecute())
            {
                return;
            }

            // The operation builds its own executor from a new context, so each start gets its own
            // profile resolver delegate and working directory setting.
            IOperationExecutor _operationExecutor = OperationCurrent.CreateOperation(CreateContext());

            // The concrete operation type becomes the notification source, and the fixed text is
            // passed to the monitor as the source name.
            StartProcessing(OperationCurrent.GetType(), _operationExecutor, "Main Window");
        }

        private OperationContext CreateContext()
        {
            // The executor resolves data profiles by file extension through _ResolveProfile, and
            // works in an application temp directory named after the operation type, for example
            // OperationDefinition_MergeRow.
            return new OperationContext
            {
                FuncResolveProfile = _ResolveProfile,
                WorkingDirectory = AppEnvironment.MakeApplicationTempDirectory(OperationCurrent.GetType().Name),
            };
        }
        private DataProfile _ResolveProfile(string extension)
        {
            // Searches the shared data profiles for one matching the given file extension, using
            // DataProfileHelper.
            return DataProfileHelper.FindFromExtension(SharedResources.DataProfiles, extension);
        }

        public WindowMainModel()
        {
            _appUpdateService = ApplicationInstance.Current.Services.TryLocate<IAppUpdateService>();
            _messageBarHostModel = new MessageBarHostModel(this);
            // _operationCurrent is already null, so Equals(null, null) makes this assignment a
            // no-op; the two panels are therefore set explicitly below.
            OperationCurrent = null;
            PanelOperation = new OperationPanel_InstructionModel(this);
            PanelCenter = new EditPanel_HomeModel(this);
            // These four handlers are removed again in DisposeObject; without that, the shared
            // processors would keep referencing this model after it is disposed.
            SharedResources.SharedProcessor.TaskStarting += Processor_TaskStarting;
            SharedResources.SharedProcessor.TaskComplete += Processor_TaskComplete;
            SharedResources.JobProcessor.TaskStarting += JobProcessor_TaskStarting;
            SharedResources.JobProcessor.TaskComplete += JobProcessor_TaskComplete;
            _taskProcessMonitor = new Popup_CurrentProcessModel(SharedResources.JobProcessor);
            // In design mode the timer is left off, so the designer never polls tasks or starts
            // services.
            if (!EnvironmentHelper.InDesignMode())
            {
                _timerUpdate.Tick += _timerUpdate_Tick;
                // A 50 ms interval keeps notification expiry and task status updates close to real
                // time while the timer is enabled.
                _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
                _timerUpdate.IsEnabled = true;
            }
        }
        protected override void DisposeObject()
        {
            SharedResources.JobProcessor.TaskStarting -= JobProcessor_TaskStarting;
            SharedResources.JobProcessor.TaskComplete -= JobProcessor_TaskComplete;
            SharedResources.SharedProcessor.TaskStarting -= Processor_TaskStarting;
            SharedResources.SharedProcessor.TaskComplete -= Processor_TaskComplete;
            if (!EnvironmentHelper.InDesignMode())
            {
                _timerUpdate.Tick -= _timerUpdate_Tick;
                _timerUpdate.IsEnabled = false;
            }
            // Clearing the operation through the setter saves the active operation's settings to
            // disk before the model goes away.
            OperationCurrent = null;
            if (!(_messageBarHostModel is null))
            {
                _messageBarHostModel.Dispose();
                _messageBarHostModel = null;
            }
            _appUpdateService = null;
            base.DisposeObject();
        }
        protected override void OnViewActivated()
        {
            // The clipboard is rechecked on every activation. The new-version bar appears only
            // when the update service exists, says an update should be shown and reports one
            // available; PauseUpdate is then called.
            ClipboardManager.CheckClipboardData();
            if (!(_appUpdateService is null))
            {
                if (_appUpdateService.ShouldShowUpdate())
                {
                    if (_appUpdateService.HaveUpdate())
                    {
                        _messageBarHostModel.ShowNewVersionMessage();
                        _appUpdateService.PauseUpdate();
                    }
                }
            }
            base.OnViewActivated();
        }

        private void _CloseAllWindows()
        {
            IDataToolsWindowManagerService _windowManage = ApplicationInstance.Current.Services.Locate<IDataToolsWindowManagerService>();
            _windowManage?.CloseAllWindows();
        }

        public string InstanceTitle
        {
            get
            {
                return _strInstanceTitle;
            }
            set
            {
                SetAndNotify(ref _strInstanceTitle, value);
            }
        }
        public MessageBarHostModel MessageBar
        {
            get
            {
                return _messageBarHostModel;
            }
        }
        public Popup_CurrentProcessModel CurrentProcesses
        {
            get
            {
                return _taskProcessMonitor;
            }
        }
        /// <summary>
        /// Resolved from the service locator on first use and cached; the constructor already uses
        /// it to subscribe to both processors.
        /// </summary>
        private IDataToolsResourceService SharedResources
        {
            get
            {
                return _sharedResource ?? (_sharedResource = ApplicationInstance.Current.Services.Locate<IDataToolsResourceService>());
            }
        }

        public OperationDefinition_Base OperationCurrent
        {
            get
            {
                return _operationCurrent;
            }
            set
            {
                // Selecting the operation that is already active does nothing: no save, no panel
                // rebuild and no change notifications.
                if (!Equals(_operationCurrent, value))
                {
                    if (!(_operationCurrent is null))
                    {
                        // The outgoing operation is written to its JSON file before it is
                        // replaced, and OperationLoad reads that file the next time the type is
                        // chosen, so edits carry over between switches.
                        this.OperationSave(_operationCurrent);
                    }
                    _operationCurrent = value;
                    if (_operationCurrent is null)
                    {
                        PanelOperation = new OperationPanel_InstructionModel(this);
                        PanelCenter = new EditPanel_HomeModel(this);
                    }
                    else
                    {
                        // OperationViewMapper builds the operation panel and the editor view
                        // models that match the concrete definition type.
                        PanelOperation = OperationViewMapper.CreateOperationViewModel<IPanelOperation>(this, _operationCurrent);
                        PanelCenter = OperationViewMapper.CreateEditorViewModel<IPanelCenter>(this, _operationCurrent);
                    }

                    RaisePropertyChanged(nameof(OperationCurrent));
                    // All Showing flags are raised because a switch changes which one is true; for
                    // example, going from merge row to split row flips ShowingMergeRow off and
                    // ShowingSplitRow on.
                    RaisePropertyChanged(nameof(ShowingHome));
                    RaisePropertyChanged(nameof(ShowingDeduplicateRow));
                    RaisePropertyChanged(nameof(ShowingMergeColumn));
                    RaisePropertyChanged(nameof(ShowingMergeRow));
                    RaisePropertyChanged(nameof(ShowingSplitRow));
                }
            }
        }
        public IPanelOperation PanelOperation
        {
            get
            {
                return _panelOperation;
            }
            internal set
            {
                SetAndNotify(ref _panelOperation, value);
            }
        }
        public IPanelCenter PanelCenter
        {
            get
            {
                return _panelCenter;
            }
            internal set
            {
                SetAndNotify(ref _panelCenter, value);
            }
        }
        public IPanelEdit PanelEdit
        {
            get
            {
                // The center panel, when it implements IPanelEdit; otherwise null.
                return _panelCenter as IPanelEdit;
            }
        }
        /// <summary>
        /// The setter only clears the operation. Setting true while an operation is shown returns
        /// home; setting false while at home reaches the setter with a null value and changes
        /// nothing.
        /// </summary>
        public bool ShowingHome { get { return _operationCurrent is null; } set { if (ShowingHome != value) OperationCurrent = null; } }
        /// <summary>
        /// Each of these setters passes a factory to OperationShow: true selects that type, loading
        /// its saved settings, and false goes home. For example, setting ShowingMergeRow to false
        /// while split row is shown also returns home.
        /// </summary>
        public bool ShowingDeduplicateRow { get { return _operationCurrent is OperationDefinition_DeduplicateRow; } set { OperationShow(value, () => new OperationDefinition_DeduplicateRow()); } }
        public bool ShowingMergeColumn { get { return _operationCurrent is OperationDefinition_MergeColumn; } set { OperationShow(value, () => new OperationDefinition_MergeColumn()); } }
        public bool ShowingMergeRow { get { return _operationCurrent is OperationDefinition_MergeRow; } set { OperationShow(value, () => new OperationDefinition_MergeRow()); } }
        public bool ShowingSplitRow { get { return _operationCurrent is OperationDefinition_SplitRow; } set { OperationShow(value, () => new OperationDefinition_SplitRow()); } }

        public NotificationCollection NotificationCollection
        {
            get
            {
                return _notificationCollection;
            }
        }
        /// <summary>
        /// Raised when messages or trackers are added, and from the timer when nothing is left to
        /// show.
        /// </summary>
        public bool HaveNotifications
        {
            get
            {
                return _notificationCollection.ShowNotifications;
            }
        }

        public bool ConfirmClose()
        {
            return true;
        }

        public void ShowNotification(Type typeSource, string message, MessageLevel messageLevel)
        {
            NotificationMessage notificationMessage = new NotificationMessage(typeSource, message, messageLevel);
            _notificationCollection.Messages.Add(notificationMessage);
            RaisePropertyChanged(nameof(HaveNotifications));
            // Re-enables the timer while something is shown, so the new message is later aged out
            // by PurgeOldMessages.
            _timerUpdate.IsEnabled = _notificationCollection.ShowNotifications;
        }
        public void ShowNotification(string uniqueTag, string message)
        {
            NotificationMessage notificationMessage = new NotificationMessage(uniqueTag, message);
            // Any earlier message with the same tag is removed first, so repeating a tag leaves
            // one message instead of a stack.
            _notificationCollection.RemoveMessageTags(uniqueTag);
            _notificationCollection.Messages.Add(notificationMessage);
            RaisePropertyChanged(nameof(HaveNotifications));
            _timerUpdate.IsEnabled = _notificationCollection.ShowNotifications;
        }

        public void Options_Show()
        {
            OptionsParams optionsParams = new OptionsParams(AppFacilities.AppSettings, AppFacilities.UserSettings);
            bool? options = ViewManager.ShowViewInline<WindowOptionsModel>(this, re => re.Parameters = optionsParams);
            // Settings are refreshed and saved only when the options view returns true; false or
            // null leaves them untouched. Environment, shared resources and default values are
            // refreshed before the settings are saved.
            if (options ?? false)
            {
                AppEnvironment.RefreshSettings();
                SharedResources.RefreshSettings();
                SharedResources.RefreshDefaultValues();
                AppFacilities.SaveSettings();
            }
        }

        public void ShowMessageHistoryPopup(bool visible)
        {
            if (!(CurrentProcesses is null))
            {
                CurrentProcesses.IsOpen = visible;
            }
        }

        public DataCleanTracker StartProcessing(Type typeSource, IOperationExecutor operationExecutor, string sourceName)
        {
            DataCleanTracker tracker = null;
            try
            {
                // If queuing throws, the exception message becomes an error notification and the
                // method returns null, so callers can get a null tracker.
                tracker = _taskProcessMonitor.ProcessOperation(operationExecutor, sourceName);
                ShowNotification(typeSource, "Task queued for processing", MessageLevel.Information);
                _timerUpdate.IsEnabled = _taskProcessMonitor.IsProcessing;
            }
            catch (Exception e)
            {
                ShowNotification(typeSource, "Error processing tasks: '" + e.Message + "'", MessageLevel.Error);
            }
            return tracker;
        }

        public ICommand CommandCancelOperation
        {
            get
            {
                return _cmdCancelOperation ?? (_cmdCancelOperation = new RelayCommand(ActionCancelOperation, CanCancelOperation));
            }
        }

        public ICommand CommandCloseNotification
        {
            get
            {
                return _cmdCloseNotification ?? (_cmdCloseNotification = new RelayCommand(ActionCloseNotification, CanCloseNotification));
            }
        }

        private void ActionCancelOperation(object objParams)
        {
            // The command parameter carries the notification row. A missing tracker makes cancel a
            // no-op, and CanCancelOperation disables the command unless the tracker is still
            // active.
            NotificationTracker notificationTracker = objParams.GetParameter<NotificationTracker>();
            notificationTracker?.Tracker?.Cancel();
        }

        private bool CanCancelOperation(object objParams)
        {
            NotificationTracker notificationTracker = objParams.GetParameter<NotificationTracker>();
            if (notificationTracker is null) return false;
            if (notificationTracker.Tracker is null) return false;
            return notificationTracker.Tracker.IsActive();
        }

        private void ActionCloseNotification(object objParams)
        {
            NotificationMessage notificationMessage = objParams.GetParameter<NotificationMessage>();
            if (!(notificationMessage is null))
            {
                // Hides the message instead of removing it from the collection;
                // CanCloseNotification then reports false for it.
                notificationMessage.IsVisible = false;
            }
        }

        private bool CanCloseNotification(object objParams)
        {
            NotificationMessage notificationMessage = objParams.GetParameter<NotificationMessage>();
            return !(notificationMessage is null) && notificationMessage.IsVisible;
        }

        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            // The startup step runs on the first tick instead of in the constructor, so it happens
            // after the window's dispatcher loop is running.
            if (_checkStartup)
            {
                _checkStartup = false;
                IAppExternalProductService _externalProdService = ApplicationInstance.Current.Services.Locate<IAppExternalProductService>();
                _externalProdService.StartInitialise();
            }
            // Messages, warnings and task trackers are each aged out with their own retention time
            // from Constant.VisualTiming.
            _notificationCollection.PurgeOldMessages(Constant.VisualTiming.TIME_KEEP_MESSAGES, Constant.VisualTiming.TIME_KEEP_WARNINGS);
            _notificationCollection.PurgeOldTasks(Constant.VisualTiming.TIME_KEEP_TASKS);
            // Raised only once nothing is left to show, so the binding can hide the notification
            // area; while items remain, the value was already true.
            if (!_notificationCollection.ShowNotifications) RaisePropertyChanged(nameof(HaveNotifications));
            if (_taskProcessMonitor.IsProcessing)
            {
                _taskProcessMonitor.CheckStatus();
            }
            // The timer stops itself when idle. ShowNotification, StartProcessing and new task
            // trackers turn it back on.
            if (!_notificationCollection.ShowNotifications && !_taskProcessMonitor.IsProcessing)
            {
                _timerUpdate.IsEnabled = false;
            }
        }

        private void Processor_TaskStarting(Background sender, TaskEventEventArgs args)
        {
            // Task events can arrive from a background thread, so adding the tracker is queued on
            // the application dispatcher with BeginInvoke, which does not wait for it to run.
            Delegate action = new Action<TaskEventEventArgs>(Processor_TaskStartingSync);
            _ = Application.Current.Dispatcher.BeginInvoke(action, args);
        }
        private void Processor_TaskStartingSync(TaskEventEventArgs args)
        {
            // A new tracker row makes the notification area visible and restarts the timer, so the
            // tracker is polled and later purged.
            _notificationCollection.Trackers.Add(new NotificationTracker(args.Tracker));
            RaisePropertyChanged(nameof(HaveNotifications));
            _timerUpdate.IsEnabled = _notificationCollection.ShowNotifications;
        }

        private void Processor_TaskComplete(Background sender, TaskEventEventArgs args)
        {
        }

        private void JobProcessor_TaskStarting(JobExecuteManager sender, DataCleanTaskEventEventArgs args)
        {
        }

        private void JobProcessor_TaskComplete(JobExecuteManager sender, DataCleanTaskEventEventArgs args)
        {
        }

        /// <summary>
        /// With show true and a different type current, or nothing current, the saved or new
        /// definition of T becomes current. In every other case, including show true when T is
        /// already current, it falls through and clears to home.
        /// </summary>
        private void OperationShow<T>(bool show, Func<T> funcCreate) where T : OperationDefinition_Base
        {
            if (show)
            {
                if (OperationCurrent?.GetType() != typeof(T))
                {
                    OperationCurrent = this.OperationLoad(funcCreate);
                    return;
                }
            }
            OperationCurrent = null;
        }

        private T OperationLoad<T>(Func<T> funcCreate) where T : OperationDefinition_Base
        {
            // The path depends only on T's name, so each operation type has one settings file.
            string strFileName = OperationFileName<T>();
            T retVal = null;
            try
            {
                // Any failure while opening or decoding the file is swallowed and leaves retVal
                // null, whether the file is missing on first use, unreadable or not valid JSON.
                // The reader also detects the encoding from a byte order mark.
                using (TextReader textReader = new StreamReader(strFileName, Encoding.UTF8, true))
                {
                    retVal = JSON.DecodeFrom<T>(textReader);
                }
            }
            catch
            {
                // Do nothing
            }
            if (retVal is null)
            {
                // A default definition is created and written immediately, so the file exists for
                // the next load.
                retVal = funcCreate();
                this.OperationSave(retVal);
            }

            return retVal;
        }
        private void OperationSave<T>(T operationSave) where T : OperationDefinition_Base
        {
            // The file is overwritten, because append is false, with the UTF-8 JSON of the whole
            // definition.
            using (TextWriter textWriter = new StreamWriter(OperationFileName(operationSave), false, Encoding.UTF8))
            {
                JSON.EncodeTo(operationSave, textWriter);
            }
        }
        private string OperationFileName<T>(T operationSave) where T : OperationDefinition_Base
        {
            // Named from the runtime type; for example, an OperationDefinition_SplitRow goes to
            // Operations\OperationDefinition_SplitRow.json under the user directory. This must
            // give the same name as the typeof(T) form used when loading.
            return AppEnvironment.MakeUserSubDirectory("Operations") + "\\" + operationSave.GetType().Name + ".json";
        }
        private string OperationFileName<T>() where T : OperationDefinition_Base
        {
            // Uses the type argument because no instance exists yet when loading; for the concrete
            // types passed by OperationShow, this matches the runtime-type name used when saving.
            return AppEnvironment.MakeUserSubDirectory("Operations") + "\\" + typeof(T).Name + ".json";
        }
    }
}
