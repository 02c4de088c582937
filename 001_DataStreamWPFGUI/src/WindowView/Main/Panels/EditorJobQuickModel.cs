using DataApp.Shared.WPFGUI.Shared.Interface;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Helper;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;
using DataStream.Engine.Job.Rules.OutputLogger.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.WPFGUI.Macro;
using DataStream.WPFGUI.Mapper;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.IO.Common;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.WPFGUI.Messages;
using ZoneArea = WelmeLio.Core.Architecture.ZoneManager.ZoneArea;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using WelmeLio.Core.Text.Helper;
using static WelmeLio.ApplicationCore.WPF.Helper.EnvironmentHelper;
using WelmeLio.ApplicationCore.WPF.Helper;

namespace DataStream.WPFGUI.WindowView.Main.Panels
{
    /// <summary>
    /// The model for the job quick editor panel.
    /// </summary>
    public class EditorJobQuickModel
    : BaseComponentViewModel, IStreamPage, IJobQuickContainer
    {
        #region Fields

        /// <summary>
        /// The relay command for clearing the cleaner file name.
        /// </summary>
        private RelayCommand _cmdCleanerClear;

        /// <summary>
        /// The relay command for editing the cleaner file name.
        /// </summary>
        private RelayCommand _cmdCleanerEdit;

        /// <summary>
        /// The relay command for opening the cleaner file name.
        /// </summary>
        private RelayCommand _cmdCleanerOpen;

        /// <summary>
        /// The relay command for job rule undo.
        /// </summary>
        private RelayCommand _relayCmdUndo;

        /// <summary>
        /// The relay command for job rule redo.
        /// </summary>
        private RelayCommand _relayCmdRedo;

        /// <summary>
        /// The container for the document interface.
        /// </summary>
        private IDocumentContainer _documentContainer;

        /// <summary>
        /// The root folder name for storing files.
        /// </summary>
        private readonly string _rootStorePath;

        /// <summary>
        /// The current set of job rules.
        /// </summary>
        private JobRules _jobRules;

        /// <summary>
        /// The reference for the current cleaner file name.
        /// </summary>
        private CleanerReferenceExternal _cleanerReference;

        /// <summary>
        /// A value set to true when data sync is currently held back.
        /// </summary>
        /// <remarks>
        /// This is an anti-loop guard.
        /// </remarks>
        private bool _syncHold = false;

        /// <summary>
        /// The list of rule tags for source containers.
        /// </summary>
        private ListEntryCollection<string> _listSourceContainerTags;

        /// <summary>
        /// The list of rule tags for source profiles.
        /// </summary>
        private ListEntryCollection<string> _listSourceProfileTags;

        /// <summary>
        /// The list of rule tags for output containers.
        /// </summary>
        private ListEntryCollection<string> _listOutputContainerTags;

        /// <summary>
        /// The list of rule tags for output loggers.
        /// </summary>
        private ListEntryCollection<string> _listOutputLoggerTags;

        /// <summary>
        /// The list of rule tags for output formats.
        /// </summary>
        private ListEntryCollection<string> _listOutputFormatTags;

        /// <summary>
        /// The selected source container rule.
        /// </summary>
        private string _sourceContainerTag = string.Empty;

        /// <summary>
        /// The selected source profile rule.
        /// </summary>
        private string _sourceProfileTag = string.Empty;

        /// <summary>
        /// The selected output container rule.
        /// </summary>
        private string _outputContainerTag = string.Empty;

        /// <summary>
        /// The selected output logger rule.
        /// </summary>
        private string _outputLoggerTag = string.Empty;

        /// <summary>
        /// The selected output format rule.
        /// </summary>
        private string _outputFormatTag = string.Empty;

        /// <summary>
        /// A flag set true when the source container view is expanded.
        /// </summary>
        private bool _sourceContainerExpanded = true;

        /// <summary>
        /// A flag set true when the source profile view is expanded.
        /// </summary>
        private bool _sourceProfileExpanded = false;

        /// <summary>
        /// A flag set true when the data cleaner view is expanded.
        /// </summary>
        private bool _dataCleanerExpanded = true;

        /// <summary>
        /// A flag set true when the output container view is expanded.
        /// </summary>
        private bool _outputContainerExpanded = true;

        /// <summary>
        /// A flag set true when the output logger view is expanded.
        /// </summary>
        private bool _outputLoggerExpanded = false;

        /// <summary>
        /// A flag set true when the output format view is expanded.
        /// </summary>
        private bool _outputFormatExpanded = false;

        /// <summary>
        /// The current UI view for direct access to the input directory.
        /// </summary>
        private IEditorPanelJobSourceContainer _sourceContainerModel;

        /// <summary>
        /// The current UI view for job source profile.
        /// </summary>
        private IEditorPanelJobSourceProfile _sourceProfileModel;

        /// <summary>
        /// The current UI view for job output container.
        /// </summary>
        private IEditorPanelJobOutputContainer _outputContainerModel;

        /// <summary>
        /// The current UI view for job output logger.
        /// </summary>
        private IEditorPanelJobOutputLogger _outputLoggerModel;

        /// <summary>
        /// The current UI view for job output format.
        /// </summary>
        private IEditorPanelJobOutputFormat _outputFormatModel;

        /// <summary>
        /// The relay command for job rule copy.
        /// </summary>
        private RelayCommand _relayCmdRuleCopy;

        /// <summary>
        /// The relay command for job rule set clear.
        /// </summary>
        private RelayCommand _relayCmdRuleSetClear;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initialize a new instance of the <see cref="EditorJobQuickModel"/> class.
        /// </summary>
        public EditorJobQuickModel(ZoneArea modelZone) : base(modelZone)
        {
            // root path for Quick Job file store
            _rootStorePath = "QuickJob";

            //-----
            // create the details as blank
            _jobRules = JobRules.CreateNew(false);
            // Quick mode and every listener are set up before the settings are loaded. The inserts
            // made by the first SyncAllRules then raise the collection events that build each
            // editor panel.
            _jobRules.QuickMode = true;
            _cleanerReference = _jobRules.CleanerReferences.EnsureExternal();
            _jobRules.JobChanged += _jobRules_JobChanged;
            _jobRules.SourceContainers.CollectionChanged += SourceContainers_CollectionChanged;
            _jobRules.SourceProfiles.CollectionChanged += SourceProfiles_CollectionChanged;
            _jobRules.OutputContainers.CollectionChanged += OutputContainers_CollectionChanged;
            _jobRules.OutputLoggers.CollectionChanged += OutputLoggers_CollectionChanged;
            _jobRules.OutputFormats.CollectionChanged += OutputFormats_CollectionChanged;

            // The registry entry is made before SettingsLoad and SyncAllRules, because the editors
            // created during the first sync are added to the same zone registry.
            Zone.Registery.Set<EditorJobQuickModel>(this);
            if (InDesignMode() == false)
            {
                // SettingsLoad writes the backing fields directly and bypasses the tag setters.
                // This avoids one sync per field; SyncAllRules below then syncs every rule set
                // once.
                SettingsLoad();

                // load current data and re-format
                // this will do the intial SANITY (and sync) process
                SyncAllRules();
            }

            // enable undo redo toggle
            _jobRules.UndoEnabled = true;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The order matters here. Settings are saved while the tags still hold their values,
        /// because the tags are set to null further down.
        /// </summary>
        protected override void DisposeObject()
        {
            if (InDesignMode() == false)
            {
                SettingsSave();
            }

            // Setting each editor to null makes its setter store the editor's current rule to its
            // per-type JSON file and destroy the editor's registry entry.
            SourceContainer = null;
            SourceProfile = null;
            OutputContainer = null;
            OutputLogger = null;
            OutputFormat = null;

            // The listeners are detached before the tags are cleared. Otherwise the removals and
            // re-syncs below would raise events back into this model while it is being torn down.
            if (_jobRules != null)
            {
                // disconnect listeners
                _jobRules.JobChanged -= _jobRules_JobChanged;
                _jobRules.SourceContainers.CollectionChanged -= SourceContainers_CollectionChanged;
                _jobRules.SourceProfiles.CollectionChanged -= SourceProfiles_CollectionChanged;
                _jobRules.OutputContainers.CollectionChanged -= OutputContainers_CollectionChanged;
                _jobRules.OutputLoggers.CollectionChanged -= OutputLoggers_CollectionChanged;
                _jobRules.OutputFormats.CollectionChanged -= OutputFormats_CollectionChanged;

                // disable undo
                _jobRules.UndoEnabled = false;

                // release lists
                SourceContainerTag = null;
                // A null tag matches no case in its sync method, so the rule is null and the count
                // needed is zero. The trim then empties that rule collection.
                SourceProfileTag = null;
                OutputContainerTag = null;
                OutputLoggerTag = null;
                OutputFormatTag = null;

                // The undo flag is turned off before the trims above, so the teardown leaves no
                // undo entries.
                _jobRules = null;
            }

            _cleanerReference = null;

            base.DisposeObject();
        }

        #endregion Methods

        #region IStreamPage

        /// <summary>
        /// Gets the general class of document for this page model.
        /// </summary>
        public string Class => "Job";

        /// <summary>
        /// Gets the text title for this document.
        /// </summary>
        public string Title => "Quick Job";

        /// <summary>
        /// Gets the .NET name for this document.
        /// </summary>
        public string Name => "Quick Job";

        /// <summary>
        /// Gets the FileName if the document has a file.
        /// </summary>
        public string FileName => string.Empty;

        public bool ShowClose => true;

        /// <summary>
        /// Gets the document container reference.
        /// </summary>
        public IDocumentContainer Document
        {
            get
            {
                // The container is located lazily on first use and then cached for later calls.
                if (_documentContainer == null) _documentContainer = Zone.Locate<IDocumentContainer>();
                return _documentContainer;
            }
        }

        #endregion IStreamPage

        #region IJobQuickContainer

        /// <summary>
        /// Gets the current set of job rules.
        /// </summary>
        public JobRules JobRules => _jobRules;

        /// <summary>
        /// Gets the cleaner reference to extend the job rule set.
        /// </summary>
        public CleanerReferenceExternal CleanerReference => _cleanerReference;

        /// <summary>
        /// Gets a value indicating whether this instance has any job rules.
        /// </summary>
        public bool HaveJob => JobRules != null;

        /// <summary>
        /// Gets a value indicating whether the job has changed since load time.
        /// </summary>
        public bool HasJobChanged => JobRules?.HasChanged() == true;

        /// <summary>
        /// Gets a value indicating whether this instance has an external cleaner reference.
        /// </summary>
        public bool HaveCleaner
        {
            get
            {
                // JobRules is null after disposal, and this getter may still be queried by command
                // bindings.
                if (JobRules == null) return false;

                // A missing or empty file name gives false from File.Exists, which disables the
                // edit command.
                return System.IO.File.Exists(CleanerReference.FileName);
            }
        }

        /// <summary>
        /// Gets or sets a tag for the <see cref="RuleSource_Base"/> being used.
        /// </summary>
        /// <remarks>
        /// Set to "none" for no source directory rule.
        /// </remarks>
        public string SourceContainerTag
        {
            get { return _sourceContainerTag; }
            set
            {
                // The sync and expansion happen only when the value actually changes. A collection
                // handler that sets the same tag therefore does nothing here.
                if (this.SetAndNotify(ref _sourceContainerTag, value))
                {
                    // adjust
                    SyncSourceContainer();

                    // Choosing a new source container always opens its detail view.
                    SourceContainerExpanded = true;
                }
            }
        }

        /// <summary>
        /// Gets the set of source container name tags.
        /// </summary>
        public ListEntryCollection<string> SourceContainerTags
        {
            get
            {
                if (_listSourceContainerTags == null) _listSourceContainerTags = new ListEntryCollection<string>(JobViewMapper.GetSourceContainerTags);
                return _listSourceContainerTags;
            }
        }

        /// <summary>
        /// Gets or sets the user interface for direct input directory access.
        /// </summary>
        public IEditorPanelJobSourceContainer SourceContainer
        {
            get { return _sourceContainerModel; }
            set
            {
                // Equality is checked first, so assigning the same editor again neither stores its
                // rule nor re-registers it.
                if (!Equals(_sourceContainerModel, value))
                {
                    if (_sourceContainerModel != null)
                    {
                        // (sync) - old instance - store
                        this.Rule_ToFile(_sourceContainerModel.Rule);

                        // (destroy) - disconnect button event handlers
                        Zone.Registery.Destroy(_sourceContainerModel);
                    }

                    _sourceContainerModel = value;
                    if (_sourceContainerModel != null)
                    {
                        // (create) - connect button event handlers
                        Zone.Registery.Add(_sourceContainerModel);
                    }

                    RaisePropertyChanged(nameof(SourceContainer));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the source container details are expanded.
        /// </summary>
        public bool SourceContainerExpanded
        {
            get { return _sourceContainerExpanded; }
            set { this.SetAndNotify(ref _sourceContainerExpanded, value); }
        }

        /// <summary>
        /// Gets or sets the tag for the <see cref="RuleProfile_Base"/> being used.
        /// </summary>
        public string SourceProfileTag
        {
            get { return _sourceProfileTag; }
            set
            {
                if (this.SetAndNotify(ref _sourceProfileTag, value))
                {
                    // adjust
                    SyncSourceProfile();

                    SourceProfileExpanded = true;
                }
            }
        }

        /// <summary>
        /// Gets the set of source profile name tags.
        /// </summary>
        public ListEntryCollection<string> SourceProfileTags
        {
            get
            {
                if (_listSourceProfileTags == null) _listSourceProfileTags = new ListEntryCollection<string>(JobViewMapper.GetSourceProfileTags);
                return _listSourceProfileTags;
            }
        }

        /// <summary>
        /// Gets or sets the user interface for the source profile.
        /// </summary>
        public IEditorPanelJobSourceProfile SourceProfile
        {
            get { return _sourceProfileModel; }
            set
            {
                if (!Equals(_sourceProfileModel, value))
                {
                    if (_sourceProfileModel != null)
                    {
                        // (sync) - old instance - store
                        this.Rule_ToFile(_sourceProfileModel.Rule);

                        // (destroy) - disconnect button event handlers
                        Zone.Registery.Destroy(_sourceProfileModel);
                    }

                    _sourceProfileModel = value;
                    if (_sourceProfileModel != null)
                    {
                        // (create) - connect button event handlers
                        Zone.Registery.Add(_sourceProfileModel);
                    }

                    RaisePropertyChanged(nameof(SourceProfile));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the source profile details are expanded.
        /// </summary>
        public bool SourceProfileExpanded
        {
            get { return _sourceProfileExpanded; }
            set { this.SetAndNotify(ref _sourceProfileExpanded, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data cleaner details are expanded.
        /// </summary>
        public bool DataCleanerExpanded
        {
            get { return _dataCleanerExpanded; }
            set { this.SetAndNotify(ref _dataCleanerExpanded, value); }
        }

        /// <summary>
        /// Gets or sets the tag for the <see cref="RuleOutput_Base"/> being used.
        /// </summary>
        public string OutputContainerTag
        {
            get { return _outputContainerTag; }
            set
            {
                if (this.SetAndNotify(ref _outputContainerTag, value))
                {
                    // adjust
                    SyncOutputContainer();

                    OutputContainerExpanded = true;
                }
            }
        }

        /// <summary>
        /// Gets the set of output container name tags.
        /// </summary>
        public ListEntryCollection<string> OutputContainerTags
        {
            get
            {
                if (_listOutputContainerTags == null) _listOutputContainerTags = new ListEntryCollection<string>(JobViewMapper.GetOutputContainerTags);
                return _listOutputContainerTags;
            }
        }

        /// <summary>
        /// Gets or sets the user interface for direct output directory access.
        /// </summary>
        public IEditorPanelJobOutputContainer OutputContainer
        {
            get { return _outputContainerModel; }
            set
            {
                if (!Equals(_outputContainerModel, value))
                {
                    if (_outputContainerModel != null)
                    {
                        // (sync) - old instance - store
                        this.Rule_ToFile(_outputContainerModel.Rule);

                        // (destroy) - disconnect button event handlers
                        Zone.Registery.Destroy(_outputContainerModel);
                    }

                    _outputContainerModel = value;
                    if (_outputContainerModel != null)
                    {
                        // (create) - connect button event handlers
                        Zone.Registery.Add(_outputContainerModel);
                    }

                    RaisePropertyChanged(nameof(OutputContainer));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the output container details are expanded.
        /// </summary>
        public bool OutputContainerExpanded
        {
            get { return _outputContainerExpanded; }
            set { this.SetAndNotify(ref _outputContainerExpanded, value); }
        }

        /// <summary>
        /// Gets or sets the tag for the <see cref="RuleLogger_Base"/> being used.
        /// </summary>
        public string OutputLoggerTag
        {
            get { return _outputLoggerTag; }
            set
            {
                if (this.SetAndNotify(ref _outputLoggerTag, value))
                {
                    // adjust
                    SyncOutputLogger();

                    // The logger view expands only when an editor exists, so choosing "none"
                    // collapses it.
                    OutputLoggerExpanded = _outputLoggerModel != null;
                }
            }
        }

        /// <summary>
        /// Gets the set of output logger name tags.
        /// </summary>
        public ListEntryCollection<string> OutputLoggerTags
        {
            get
            {
                if (_listOutputLoggerTags == null) _listOutputLoggerTags = new ListEntryCollection<string>(JobViewMapper.GetOutputLoggerTags);
                return _listOutputLoggerTags;
            }
        }

        /// <summary>
        /// Gets or sets the user interface for the output logger.
        /// </summary>
        public IEditorPanelJobOutputLogger OutputLogger
        {
            get { return _outputLoggerModel; }
            set
            {
                if (!Equals(_outputLoggerModel, value))
                {
                    if (_outputLoggerModel != null)
                    {
                        // (sync) - old instance - store
                        this.Rule_ToFile(_outputLoggerModel.Rule);

                        // (destroy) - disconnect button event handlers
                        Zone.Registery.Destroy(_outputLoggerModel);
                    }

                    _outputLoggerModel = value;
                    if (_outputLoggerModel != null)
                    {
                        // (create) - connect button event handlers
                        Zone.Registery.Add(_outputLoggerModel);
                    }

                    RaisePropertyChanged(nameof(OutputLogger));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the output logger details are expanded.
        /// </summary>
        public bool OutputLoggerExpanded
        {
            get { return _outputLoggerExpanded; }
            set { this.SetAndNotify(ref _outputLoggerExpanded, value); }
        }

        /// <summary>
        /// Gets or sets the tag for the <see cref="RuleFormat_Base"/> being used.
        /// </summary>
        public string OutputFormatTag
        {
            get { return _outputFormatTag; }
            set
            {
                if (this.SetAndNotify(ref _outputFormatTag, value))
                {
                    // adjust
                    SyncOutputFormat();

                    OutputFormatExpanded = true;
                }
            }
        }

        /// <summary>
        /// Gets the set of output format name tags.
        /// </summary>
        public ListEntryCollection<string> OutputFormatTags
        {
            get
            {
                if (_listOutputFormatTags == null) _listOutputFormatTags = new ListEntryCollection<string>(JobViewMapper.GetOutputFormatTags);
                return _listOutputFormatTags;
            }
        }

        /// <summary>
        /// Gets or sets the user interface for the output format.
        /// </summary>
        public IEditorPanelJobOutputFormat OutputFormat
        {
            get { return _outputFormatModel; }
            set
            {
                if (!Equals(_outputFormatModel, value))
                {
                    if (_outputFormatModel != null)
                    {
                        // (sync) - old instance - store
                        this.Rule_ToFile(_outputFormatModel.Rule);

                        // (destroy) - disconnect button event handlers
                        Zone.Registery.Destroy(_outputFormatModel);
                    }

                    _outputFormatModel = value;
                    if (_outputFormatModel != null)
                    {
                        // (create) - connect button event handlers
                        Zone.Registery.Add(_outputFormatModel);
                    }

                    RaisePropertyChanged(nameof(OutputFormat));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the output format details are expanded.
        /// </summary>
        public bool OutputFormatExpanded
        {
            get { return _outputFormatExpanded; }
            set { this.SetAndNotify(ref _outputFormatExpanded, value); }
        }

        /// <summary>
        /// Trigger a update of the visual title.
        /// </summary>
        public void UpdateTitle()
        {
        }

        /// <summary>
        /// Display a guidance message to guide the user.
        /// </summary>
        public void ShowGuide()
        {
        }

        /// <summary>
        /// Gets a value indicating whether the document has changed.
        /// </summary>
        public bool Document_HasChanged()
        {
            return false;
        }

        /// <summary>
        /// Input the Save Document command.
        /// </summary>
        public bool Document_Save()
        {
            // forces the sync to files
            SaveAllRules();

            return true;
        }

        /// <summary>
        /// Determines whether the document can be saved.
        /// </summary>
        public bool Document_CanSave()
        {
            return true;
        }

        /// <summary>
        /// Input the Save As Document command.
        /// </summary>
        public bool Document_SaveAs()
        {
            var msgSaveFile = new MsgShowSaveFile()
            {
                Title = "New Cleaning Job File",
                Filter = "Cleaning Job (*.datajob)|*.datajob|All Files (*.*)|*.*",
                InitialDirectory = FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue("Application/LastFileOpened", string.Empty), Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            };

            // The rule file is written only when a handler answered the message and the user
            // confirmed.
            if (ZoneApplication.Current.Mediator.SendOne(this, msgSaveFile) && msgSaveFile.Proceed)
            {
                // finished - save the JobRule file
                JobRules.SaveAs(msgSaveFile.FileName);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the document can be saved under a new name.
        /// </summary>
        public bool Document_CanSaveAs()
        {
            return true;
        }

        /// <summary>
        /// Input the Close Document command.
        /// </summary>
        public void Document_Close()
        {
        }

        #endregion IJobQuickContainer

        #region CommandCleanerClear

        /// <summary>
        /// Gets the Relay Command Button.
        /// </summary>
        public RelayCommand CommandCleanerClear => _cmdCleanerClear ?? (_cmdCleanerClear = new RelayCommand(ActionCleanerClear, ActionCanCleanerClear));

        /// <summary>
        /// Clears the current job
        /// </summary>
        /// <param name="objParam">Input parameter of object type.</param>
        private void ActionCleanerClear(object objParam)
        {
        }

        /// <summary>
        /// Determines whether the command can execute or not.
        /// </summary>
        /// <param name="objParam">Input parameter of object type.</param>
        /// <returns>Returns True if the command can execute otherwise False.</returns>
        private bool ActionCanCleanerClear(object objParam)
        {
            return true;
        }

        #endregion CommandCleanerClear

        #region CommandCleanerNew

        /// <summary>
        /// This command is forwarded to the document container, so its can-execute state comes from
        /// that container.
        /// </summary>
        public ICommand CommandCleanerNew => Document.CommandCleanerNew;

        #endregion CommandCleanerNew

        #region CommandCleanerEdit

        /// <summary>
        /// Gets the Relay Command Button.
        /// </summary>
        public ICommand CommandCleanerEdit => _cmdCleanerEdit ?? (_cmdCleanerEdit = new RelayCommand(ActionCleanerEdit, CanCleanerEdit));

        /// <summary>
        /// Edits an existing data cleaner.
        /// </summary>
        /// <param name="obj">Input parameter of object type.</param>
        private void ActionCleanerEdit(object obj)
        {
            // EnsureExternal returns the external cleaner reference, creating it if needed, before
            // its file name is passed to the document's open command.
            Document.CommandCleanerOpen.Execute(JobRules.CleanerReferences.EnsureExternal().FileName);
        }

        /// <summary>
        /// Determines whether the command can execute or not.
        /// </summary>
        /// <param name="obj">Input parameter of object type.</param>
        /// <returns>Returns True if the command can execute otherwise False.</returns>
        private bool CanCleanerEdit(object obj)
        {
            return HaveCleaner;
        }

        #endregion CommandCleanerEdit

        #region CommandCleanerOpen

        /// <summary>
        /// Gets the Relay Command Button.
        /// </summary>
        public ICommand CommandCleanerOpen => _cmdCleanerOpen ?? (_cmdCleanerOpen = new RelayCommand(ActionCleanerOpen, CanCleanerOpen));

        /// <summary>
        /// Opens a new data cleaner.
        /// </summary>
        /// <param name="objParams">Input parameter of object type.</param>
        private void ActionCleanerOpen(object objParams)
        {
            // The parameter falls back to an empty string. An empty or non-existing path leads to
            // the file dialog, while an existing path makes this method do nothing.
            var fileName = objParams.GetParameter(string.Empty);

            // Verify File Name
            if (File.Exists(fileName) == false)
            {
                var msgOpenFile = new MsgShowOpenFile()
                {
                    Title = "Open Data Cleaner",
                    Filter = "Data Cleaner (*.dataclean)|*.dataclean|All Files (*.*)|*.*",
                    InitialDirectory = FilePathCheck.ValidDirectory(AppFacilities.UserSettings.GetValue("Application/LastDataCleanerOpened", string.Empty), Environment.GetFolderPath(Environment.SpecialFolder.Personal))
                };

                // The dialog result is used only when the message was handled and the user chose
                // to proceed.
                if (ZoneApplication.Current.Mediator.SendOne(this, msgOpenFile) && msgOpenFile.Proceed)
                {
                    // store the cleaner name
                    JobRules.CleanerReferences.EnsureExternal().FileName = msgOpenFile.FileName;
                }
            }
        }

        /// <summary>
        /// Determines whether the command can execute or not.
        /// </summary>
        /// <param name="objParams">Input parameter of object type.</param>
        /// <returns>Returns True if the command can execute otherwise False.</returns>
        private bool CanCleanerOpen(object objParams)
        {
            return true;
        }

        #endregion CommandCleanerOpen

        #region CommandUndo

        /// <summary>
        /// Gets the Relay Command Button.
        /// </summary>
        public ICommand CommandUndo => _relayCmdUndo ?? (_relayCmdUndo = new RelayCommand(ActionUndo, ActionCanUndo));

        /// <summary>
        /// Undo the last change in the rule sets.
        /// </summary>
        /// <param name="objParam">Input parameter of object type.</param>
        private void ActionUndo(object objParam)
        {
            // inform the UI before the undo
            Redo_PreProcess(JobRules.UndoBroker.UndoStack.Marker);

            // undo action
            JobRules.UndoBroker.UndoStack.Undo();
        }

        /// <summary>
        /// Determines whether the command can execute or not.
        /// </summary>
        /// <param name="objParam">Input parameter of object type.</param>
        /// <returns>Returns True if the command can execute otherwise False.</returns>
        private bool ActionCanUndo(object objParam)
        {
            // HaveJob guards against queries made after disposal, when JobRules is null.
            if (!HaveJob) return false;

            return JobRules.UndoBroker.UndoStack.CanUndo();
        }

        #endregion CommandUndo

        #region CommandRedo

        /// <summary>
        /// Gets the Relay Command Button.
        /// </summary>
        public ICommand CommandRedo => _relayCmdRedo ?? (_relayCmdRedo = new RelayCommand(ActionRedo, ActionCanRedo));

        /// <summary>
        /// Redo the last undone change in the rule sets.
        /// </summary>
        /// <param name="objParam">Input parameter of object type.</param>
        private void ActionRedo(object objParam)
        {
            // inform the UI before the redo
            Redo_PreProcess(JobRules.UndoBroker.UndoStack.Marker);

            // redo action
            JobRules.UndoBroker.UndoStack.Redo();

            // inform the UI after the redo
            Redo_PostProcess(JobRules.UndoBroker.UndoStack.Marker);
        }

        /// <summary>
        /// Determines whether the command can execute or not.
        /// </summary>
        /// <param name="objParam">Input parameter of object type.</param>
        /// <returns>Returns True if the command can execute otherwise False.</returns>
        private bool ActionCanRedo(object objParam)
        {
            // This is the same disposal guard as in ActionCanUndo.
            if (!HaveJob) return false;

            return JobRules.UndoBroker.UndoStack.CanRedo();
        }

        #endregion CommandRedo

        #region CommandRuleCopy

        /// <summary>
        /// Gets the Relay Command Button.
        /// </summary>
        public RelayCommand CommandRuleCopy => _relayCmdRuleCopy ?? (_relayCmdRuleCopy = new RelayCommand(ActionRuleCopy, ActionCanRuleCopy));

        /// <summary>
        /// Copies the input set of rules to the tokenized clipboard.
        /// </summary>
        /// <param name="objParam">The rule to copy.</param>
        private void ActionRuleCopy(object objParam)
        {
            // A parameter that is not an editor panel, or an editor without a rule, copies
            // nothing.
            var rc = objParam.GetParameter<IEditorPanelJob>(null);
            if (rc?.Rule != null)
            {
                // The single rule is wrapped in an array because the clipboard exchange takes a
                // set of rules.
                InteractiveExchangeJob.ToClipBoard(new IJobRule[] { rc.Rule });
            }
        }

        /// <summary>
        /// Determines whether the command can execute or not.
        /// </summary>
        /// <param name="objParam">The rule to copy.</param>
        /// <returns>Returns True if the command can execute otherwise False.</returns>
        private bool ActionCanRuleCopy(object objParam)
        {
            var rc = objParam.GetParameter<IEditorPanelJob>(null);
            return rc?.Rule != null;
        }

        #endregion CommandRuleCopy

        #region CommandRuleSetClear

        /// <summary>
        /// Gets the Relay Command Button.
        /// </summary>
        public RelayCommand CommandRuleSetClear => _relayCmdRuleSetClear ?? (_relayCmdRuleSetClear = new RelayCommand(ActionRuleSetClear, ActionCanRuleSetClear));

        /// <summary>
        /// Resets the rule selection to no selection in the set with a default editor.
        /// </summary>
        /// <param name="objParam">The rule set to clear.</param>
        private void ActionRuleSetClear(object objParam)
        {
        }

        /// <summary>
        /// Determines whether the command can execute or not.
        /// </summary>
        /// <param name="objParam">The rule set to clear.</param>
        /// <returns>Returns True if the command can execute otherwise False.</returns>
        private bool ActionCanRuleSetClear(object objParam)
        {
            return true;
        }

        #endregion CommandRuleSetClear

        #region Events

        /// <summary>
        /// JobRules issues the JobChanged event.
        /// </summary>
        /// <param name="sender">The instance of JobRules who sent the event.</param>
        /// <param name="args">The change event data setup.</param>
        private void _jobRules_JobChanged(JobRules sender, Engine.Job.Events.JobChangeEventArgs args)
        {
        }

        /// <summary>
        /// Clear changes are ignored. The editor is rebuilt whenever the collection is left holding
        /// one rule, so after a sync's insert and trim (or the undo of one) it edits the rule that stays.
        /// </summary>
        private void SourceContainers_CollectionChanged(WelmeLio.Core.Collections.Interfaces.IObservableCollectionIndexed<RuleSource_Base> sender, WelmeLio.Core.Collections.Events.CollectionChangeEventIndexedEventArgs<RuleSource_Base> args)
        {
            if (args.ChangeAction == WelmeLio.Core.Collections.Events.CollectionChangeAction.ClearCollection) return;

            // The hold stops the tag setter below from calling SyncSourceContainer. Without it,
            // setting the tag would insert another rule from inside this handler, which would
            // raise this event again.
            _syncHold = true;
            // The editor is rebuilt only when the collection holds exactly one rule after the
            // change. During a sync, Insert(0) on a non-empty collection gives a count of 2, so
            // nothing happens here until later events.
            if (sender.Count == 1)
            {
                // The tag is derived from the rule itself, so the combo box follows rules that
                // arrive from undo, redo or file loading.
                SourceContainerTag = JobViewMapper.ResolveCode(sender[0]);
                SourceContainer = JobViewMapper.CreateEditorViewModel<RuleSource_Base, IEditorPanelJobSourceContainer>(Zone, sender[0]);
            }
            // The hold is cleared without a finally block, so an exception in the mapper leaves
            // later syncs held back.
            _syncHold = false;
        }

        /// <summary>
        /// This follows the same rules as SourceContainers_CollectionChanged: clears are ignored,
        /// and the editor is rebuilt only at a count of exactly one.
        /// </summary>
        private void SourceProfiles_CollectionChanged(WelmeLio.Core.Collections.Interfaces.IObservableCollectionIndexed<RuleProfile_Base> sender, WelmeLio.Core.Collections.Events.CollectionChangeEventIndexedEventArgs<RuleProfile_Base> args)
        {
            if (args.ChangeAction == WelmeLio.Core.Collections.Events.CollectionChangeAction.ClearCollection) return;

            _syncHold = true;
            if (sender.Count == 1)
            {
                SourceProfileTag = JobViewMapper.ResolveCode(sender[0]);
                SourceProfile = JobViewMapper.CreateEditorViewModel<RuleProfile_Base, IEditorPanelJobSourceProfile>(Zone, sender[0]);
            }
            _syncHold = false;
        }

        /// <summary>
        /// This follows the same rules as SourceContainers_CollectionChanged for the output
        /// container collection.
        /// </summary>
        private void OutputContainers_CollectionChanged(WelmeLio.Core.Collections.Interfaces.IObservableCollectionIndexed<RuleOutput_Base> sender, WelmeLio.Core.Collections.Events.CollectionChangeEventIndexedEventArgs<RuleOutput_Base> args)
        {
            if (args.ChangeAction == WelmeLio.Core.Collections.Events.CollectionChangeAction.ClearCollection) return;

            _syncHold = true;
            if (sender.Count == 1)
            {
                OutputContainerTag = JobViewMapper.ResolveCode(sender[0]);
                OutputContainer = JobViewMapper.CreateEditorViewModel<RuleOutput_Base, IEditorPanelJobOutputContainer>(Zone, sender[0]);
            }
            _syncHold = false;
        }

        /// <summary>
        /// Unlike the other handlers, a count of zero is handled here. It maps to the "none" tag
        /// with no editor, which the tag setter then uses to collapse the logger view.
        /// </summary>
        private void OutputLoggers_CollectionChanged(WelmeLio.Core.Collections.Interfaces.IObservableCollectionIndexed<RuleLogger_Base> sender, WelmeLio.Core.Collections.Events.CollectionChangeEventIndexedEventArgs<RuleLogger_Base> args)
        {
            if (args.ChangeAction == WelmeLio.Core.Collections.Events.CollectionChangeAction.ClearCollection) return;

            // This is the same anti-loop hold as in the other collection handlers.
            _syncHold = true;
            switch (sender.Count)
            {
                case 0:
                    OutputLoggerTag = "none";
                    OutputLogger = null;
                    break;

                case 1:
                    OutputLoggerTag = JobViewMapper.ResolveCode(sender[0]);
                    OutputLogger = JobViewMapper.CreateEditorViewModel<RuleLogger_Base, IEditorPanelJobOutputLogger>(Zone, sender[0]);
                    break;
            }
            _syncHold = false;
        }

        /// <summary>
        /// This follows the same rules as SourceContainers_CollectionChanged for the output format
        /// collection.
        /// </summary>
        private void OutputFormats_CollectionChanged(WelmeLio.Core.Collections.Interfaces.IObservableCollectionIndexed<RuleFormat_Base> sender, WelmeLio.Core.Collections.Events.CollectionChangeEventIndexedEventArgs<RuleFormat_Base> args)
        {
            if (args.ChangeAction == WelmeLio.Core.Collections.Events.CollectionChangeAction.ClearCollection) return;

            _syncHold = true;
            if (sender.Count == 1)
            {
                OutputFormatTag = JobViewMapper.ResolveCode(sender[0]);
                OutputFormat = JobViewMapper.CreateEditorViewModel<RuleFormat_Base, IEditorPanelJobOutputFormat>(Zone, sender[0]);
            }
            _syncHold = false;
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// The defaults and the added file share one undo batch, so the whole auto-configuration
        /// undoes in one step. The finally block closes the batch even if adding the file fails.
        /// </summary>
        public void SetFromFile(string fileName)
        {
            try
            {
                JobRules.EnterUndoBatch();
                SetForAutoConfigure();
                JobCreation.AddFile(JobRules, fileName, false);
            }
            finally
            {
                JobRules.ExitUndoBatch();
            }
        }

        /// <summary>
        /// This works like SetFromFile, but adds a directory instead of a file.
        /// </summary>
        public void SetFromDirectory(string selectedPath)
        {
            try
            {
                JobRules.EnterUndoBatch();
                SetForAutoConfigure();
                JobCreation.AddDirectory(JobRules, selectedPath, false);
            }
            finally
            {
                JobRules.ExitUndoBatch();
            }
        }

        /// <summary>
        /// Sets the GUI ready for an automatic configuration.
        /// </summary>
        internal void SetForAutoConfigure()
        {
            // set to normal defaults
            SourceContainerTag = "directory";
            // Each setter syncs only when its value changes, so tags that already hold these
            // defaults cause no rebuild.
            SourceProfileTag = "csv";
            OutputContainerTag = "directory";
            OutputLoggerTag = "file";
            OutputFormatTag = "csv";
        }

        /// <summary>
        /// Only the first rule of each collection is stored, matching the single rule each sync
        /// keeps. An empty collection is skipped by Rule_ToFile.
        /// </summary>
        internal void SaveAllRules()
        {
            this.Rule_ToFile(_jobRules.SourceContainers.FirstOrDefault());
            this.Rule_ToFile(_jobRules.SourceProfiles.FirstOrDefault());
            this.Rule_ToFile(_jobRules.OutputContainers.FirstOrDefault());
            this.Rule_ToFile(_jobRules.OutputLoggers.FirstOrDefault());
            this.Rule_ToFile(_jobRules.OutputFormats.FirstOrDefault());
        }

        /// <summary>
        /// The five rule sets are synced one after another, each in its own undo batch. In the
        /// constructor this runs before undo is enabled.
        /// </summary>
        private void SyncAllRules()
        {
            SyncSourceContainer();
            SyncSourceProfile();
            SyncOutputContainer();
            SyncOutputLogger();
            SyncOutputFormat();
        }

        /// <summary>
        /// This is skipped while a collection handler holds the sync. An unknown tag, or "none",
        /// leaves rc null, so the source container collection is emptied.
        /// </summary>
        private void SyncSourceContainer()
        {
            if (_syncHold == true) return;

            RuleSource_Base rc = null;
            int countNeeded = 0;
            switch (_sourceContainerTag)
            {
                case "directory":
                    rc = Rule_FromFile(() => new RuleSource_Directory());
                    break;

                case "azure_blob":
                    rc = Rule_FromFile(() => new RuleSource_AzureBlob());
                    break;

                case "sql_server":
                    rc = Rule_FromFile(() => new RuleSource_SQLServer());
                    break;

                case "http_request":
                    rc = Rule_FromFile(() => new RuleSource_HTTPRequest());
                    break;
            }

            // The insert, trim and automatic links run as one undo batch, so a single undo reverts
            // the whole tag change. The finally block closes the batch even when one of these
            // steps throws.
            try
            {
                _jobRules.EnterUndoBatch();
                if (rc != null)
                {
                    // The new rule goes in at index 0 and the trim then drops the older rules
                    // behind it.
                    _jobRules.SourceContainers.Insert(0, rc);
                    countNeeded = 1;
                }

                RuleContainer_TrimExtra(_jobRules.SourceContainers, countNeeded);

                // output link progress
                _jobRules.MakeAutomaticLinks();
            }
            finally
            {
                _jobRules.ExitUndoBatch();
            }
        }

        /// <summary>
        /// This follows the same rules as SyncSourceContainer: held syncs are skipped, unknown tags
        /// empty the collection, and the changes form one undo batch.
        /// </summary>
        private void SyncSourceProfile()
        {
            if (_syncHold == true) return;

            RuleProfile_Base rc = null;
            int countNeeded = 0;
            switch (_sourceProfileTag)
            {
                case "csv":
                    rc = Rule_FromFile(() => new RuleProfile_CSV());
                    break;

                case "token":
                    rc = Rule_FromFile(() => new RuleProfile_Token());
                    break;

                case "xml":
                    rc = Rule_FromFile(() => new RuleProfile_XML());
                    break;

                case "json":
                    rc = Rule_FromFile(() => new RuleProfile_JSON());
                    break;

                case "sql_table":
                    rc = Rule_FromFile(() => new RuleProfile_SQLTable());
                    break;

                case "html_table":
                    rc = Rule_FromFile(() => new RuleProfile_HTMLTable());
                    break;
            }

            try
            {
                _jobRules.EnterUndoBatch();
                if (rc != null)
                {
                    _jobRules.SourceProfiles.Insert(0, rc);
                    countNeeded = 1;
                }

                RuleContainer_TrimExtra(_jobRules.SourceProfiles, countNeeded);

                // output link progress
                _jobRules.MakeAutomaticLinks();
            }
            finally
            {
                _jobRules.ExitUndoBatch();
            }
        }

        /// <summary>
        /// This follows the same rules as SyncSourceContainer for output containers.
        /// </summary>
        private void SyncOutputContainer()
        {
            if (_syncHold == true) return;

            RuleOutput_Base rc = null;
            int countNeeded = 0;
            switch (_outputContainerTag)
            {
                case "directory":
                    rc = Rule_FromFile(() => new RuleOutput_Directory());
                    break;

                case "azure_blob":
                    rc = Rule_FromFile(() => new RuleOutput_AzureBlob());
                    break;

                case "sql_server":
                    rc = Rule_FromFile(() => new RuleOutput_SQLServer());
                    break;
            }

            try
            {
                _jobRules.EnterUndoBatch();
                if (rc != null)
                {
                    _jobRules.OutputContainers.Insert(0, rc);
                    countNeeded = 1;
                }

                RuleContainer_TrimExtra(_jobRules.OutputContainers, countNeeded);

                // output link progress
                _jobRules.MakeAutomaticLinks();
            }
            finally
            {
                _jobRules.ExitUndoBatch();
            }
        }

        /// <summary>
        /// Only "file" produces a logger rule. Any other tag, including "none", leaves the logger
        /// collection empty.
        /// </summary>
        private void SyncOutputLogger()
        {
            if (_syncHold == true) return;

            RuleLogger_Base rc = null;
            int countNeeded = 0;
            switch (_outputLoggerTag)
            {
                case "file":
                    rc = Rule_FromFile(() => new RuleLogger_File());
                    break;
            }

            try
            {
                _jobRules.EnterUndoBatch();
                if (rc != null)
                {
                    _jobRules.OutputLoggers.Insert(0, rc);
                    countNeeded = 1;
                }

                RuleContainer_TrimExtra(_jobRules.OutputLoggers, countNeeded);

                // output link progress
                _jobRules.MakeAutomaticLinks();
            }
            finally
            {
                _jobRules.ExitUndoBatch();
            }
        }

        /// <summary>
        /// This follows the same rules as SyncSourceContainer for output formats.
        /// </summary>
        private void SyncOutputFormat()
        {
            if (_syncHold == true) return;

            RuleFormat_Base rc = null;
            int countNeeded = 0;
            switch (_outputFormatTag)
            {
                case "csv":
                    rc = Rule_FromFile(() => new RuleFormat_CSV());
                    break;

                case "token":
                    rc = Rule_FromFile(() => new RuleFormat_Token());
                    break;

                case "html":
                    rc = Rule_FromFile(() => new RuleFormat_HTML());
                    break;

                case "xml":
                    rc = Rule_FromFile(() => new RuleFormat_XML());
                    break;

                case "json":
                    rc = Rule_FromFile(() => new RuleFormat_JSON());
                    break;

                case "text_template":
                    rc = Rule_FromFile(() => new RuleFormat_TextTemplate());
                    break;

                case "sql_table":
                    rc = Rule_FromFile(() => new RuleFormat_SQLTable());
                    break;

                case "sqlite_db":
                    rc = Rule_FromFile(() => new RuleFormat_SQLiteDb());
                    break;
            }

            try
            {
                _jobRules.EnterUndoBatch();
                if (rc != null)
                {
                    _jobRules.OutputFormats.Insert(0, rc);
                    countNeeded = 1;
                }

                RuleContainer_TrimExtra(_jobRules.OutputFormats, countNeeded);

                // output link progress
                _jobRules.MakeAutomaticLinks();
            }
            finally
            {
                _jobRules.ExitUndoBatch();
            }
        }

        /// <summary>
        /// A rule is restored from its per-type file when one exists. If the file is missing, or
        /// decoding returns null, a fresh rule from createRule is used, so this method never
        /// returns null unless createRule does.
        /// </summary>
        private T Rule_FromFile<T>(Func<T> createRule)
        where T : JobRule_Base
        {
            var pathFile = Rule_GetPath(typeof(T));

            T rc = null;
            if (File.Exists(pathFile))
            {
                // The final true lets StreamReader detect a byte order mark. UTF-8 is the
                // fallback, which matches what Rule_ToFile writes.
                using (var src = new StreamReader(pathFile, Encoding.UTF8, true))
                {
                    rc = src.DecodeFrom<T>();
                }
            }

            if (rc == null)
            {
                rc = createRule();
            }

            return rc;
        }

        /// <summary>
        /// A null rule is skipped, so callers can pass FirstOrDefault() of an empty collection.
        /// </summary>
        private void Rule_ToFile<T>(T rcSave)
        where T : JobRule_Base
        {
            if (rcSave == null) return;

            // The runtime type names the file, and the false argument overwrites it. Only one
            // stored rule per concrete rule type is kept.
            using (var trgt = new StreamWriter(Rule_GetPath(rcSave.GetType()), false, Encoding.UTF8))
            {
                rcSave.EncodeTo(trgt);
            }
        }

        /// <summary>
        /// For example, a RuleSource_Directory rule maps to
        /// UserDataPath\QuickJob\RuleSource_Directory.json. The folder is created on every call, so
        /// reads and writes never fail for a missing directory.
        /// </summary>
        private string Rule_GetPath(Type typeRule)
        {
            var path = AppEnvironment.UserDataPath + "\\" + _rootStorePath;
            Directory.CreateDirectory(path);

            return path + "\\" + typeRule.Name + ".json";
        }

        /// <summary>
        /// Rules are removed from the end, so index 0, where the sync methods insert the new rule,
        /// survives. For example, with a count of 2 and countNeeded of 1, index 1 is removed; with
        /// countNeeded of 0, the collection is emptied.
        /// </summary>
        private void RuleContainer_TrimExtra(IJobRuleContainer ruleContainer, int countNeeded)
        {
            while (ruleContainer.Count > countNeeded)
            {
                ruleContainer.RemoveAt(ruleContainer.Count - 1);
            }
        }

        private void Redo_PreProcess(IActionUndo undoAction)
        {
            var tpl = undoAction.GetElement();
        }

        private void Redo_PostProcess(IActionUndo undoAction)
        {
            var tpl = undoAction.GetElement();
        }

        #endregion Methods

        #region Settings

        private void SettingsLoad()
        {
            // These defaults match the values used by SetForAutoConfigure, so a first run starts
            // with the same rule types.
            _sourceContainerTag = ViewSettings.GetValue("SourceContainerTag", "directory");
            _sourceProfileTag = ViewSettings.GetValue("SourceProfileTag", "csv");
            // The cleaner path is restored into the external reference created in the constructor.
            // An empty default means there is no cleaner, which makes HaveCleaner false.
            _cleanerReference.FileName = ViewSettings.GetValue("CleanerFileName", string.Empty);
            _outputContainerTag = ViewSettings.GetValue("OutputContainerTag", "directory");
            _outputLoggerTag = ViewSettings.GetValue("OutputLoggerTag", "file");
            _outputFormatTag = ViewSettings.GetValue("OutputFormatTag", "csv");
        }

        private void SettingsSave()
        {
            // The keys must match those read in SettingsLoad, or the choices will not survive
            // between sessions.
            ViewSettings["SourceContainerTag"] = _sourceContainerTag;
            ViewSettings["SourceProfileTag"] = _sourceProfileTag;
            ViewSettings["CleanerFileName"] = _cleanerReference.FileName;
            ViewSettings["OutputContainerTag"] = _outputContainerTag;
            ViewSettings["OutputLoggerTag"] = _outputLoggerTag;
            ViewSettings["OutputFormatTag"] = _outputFormatTag;
        }

        #endregion Settings
    }
}
