/*
 * Backs the merge-rows edit panel by exposing the operation's input files, the shared and per-file
 * delimiter settings, the output settings and a preview of the selected file. An adaptor mirrors
 * Operation.FileList into a selectable view collection. Commands edit that list and choose the
 * output file through mediator dialog messages. Selecting a file, or changing a delimiter rule,
 * marks a debounce flag and enables a UI-thread timer. Each tick tries to start the preview load,
 * and the timer stops itself once no change is pending.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DataEdit.Engine.DataLocation.LocationFilter;
using DataApp.Shared.Engine.FormatList.Helper;
using DataTools.Engine.Actions.Preview;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Events;
using DataTools.WPFGUI.ViewControl.PreviewSource;
using DataTools.WPFGUI.ViewControl.TextFileInput;
using DataTools.WPFGUI.ViewControl.TextFileOutput;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.Shared;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    public class EditPanel_MergeRowModel : EditPanel_BaseModel<Engine.Operation.Definition.OperationDefinition_MergeRow>
    {
        #region Pages Index
        /// <summary>
        /// The member order fixes the integer values bound through PageIndex: 0 SourceTableShared,
        /// 1 SourceTable, 2 OutputOption, 3 OutputTable. Reordering members changes which page an
        /// index selects.
        /// </summary>
        private enum PageID
        {
            SourceTableShared,
            SourceTable,
            OutputOption,
            OutputTable,
        }
        #endregion

        #region Public Constructors

        public EditPanel_MergeRowModel(IViewModel zoneArea, Engine.Operation.Definition.OperationDefinition_MergeRow operationDefinition)
            : base(zoneArea, operationDefinition)
        {
            // Setup Models
            _fileSourceSharedModel = new TextFileSourceModel(Operation.DelimitersShared);
            // Stays null until a file is selected, so EnableFileSourceCurrent starts out false.
            _fileSourceCurrentModel = null;
            _fileOutputModel = new TextFileOutputModel(Operation.DelimetersOutput);

            // Setup collections
            _viewFileReferences = new BoundItemCollectionSelect<FileReference, ItemSelect<FileReference>>
                (
                    (rule) => new ItemSelect<FileReference>(rule)
                );

            // Keeps _viewFileReferences in step with Operation.FileList, so the commands only edit
            // Operation.FileList and the view collection follows it.
            _viewFileReferencesAdaptor = new ObservableToBoundAdaptor<FileReference, ItemSelect<FileReference>>
                (
                    Operation.FileList,
                    _viewFileReferences,
                    false
                );

            // Setup Preview 
            _previewCurrent = new DataPreviewDualModel();
            
            // Subscribe to events
            _previewCurrent.TableLoading += _previewCurrent_TableLoading;
            _previewCurrent.TableLoaded += _previewCurrent_TableLoaded;
            _viewFileReferences.CollectionChanged += _viewFileReferences_CollectionChanged;
            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
            // The timer starts enabled. If the debounce flag has no pending change on the first
            // tick, the tick handler switches the timer off again.
            _timerUpdate.IsEnabled = true;
        }

        protected override void DisposeObject()
        {
            // Disable timer and detach from events
            _timerUpdate.IsEnabled = false;
            // The timer is stopped and detached before _previewCurrent is set to null. Otherwise a
            // later tick could reach StartLoadPreview and dereference the null preview.
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _viewFileReferences.CollectionChanged -= _viewFileReferences_CollectionChanged;


            _previewCurrent.TableLoading -= _previewCurrent_TableLoading;
            _previewCurrent.TableLoaded -= _previewCurrent_TableLoaded;

            // Dispose objects
            _previewCurrent?.Dispose();
            _previewCurrent = null;
            _viewFileReferencesAdaptor?.Dispose();
            _viewFileReferencesAdaptor = null;

            // Continue
            base.DisposeObject();
        }

        #endregion

        #region Public Bindable Properties
        #region Page Selection
        public int PageIndex 
        {
            get => (int)_pageIndex;
            // Routed through PageName so that one assignment updates the field and raises
            // notifications for both names. An int outside 0–3 is cast unchecked and stored as an
            // unnamed PageID.
            set => PageName = (PageID)value;
        }
        private PageID PageName { 
            get => _pageIndex;
            set 
            {
                if (SetAndNotify(ref _pageIndex, value))
                {
                    RaisePropertyChanged(nameof(PageIndex));
                }
            }
        }

        #endregion
        #region Shared Preview
        public DataPreviewDualModel PreviewCurrent 
        { 
            get => _previewCurrent; 
        }
        #endregion

        #region Shared File Source
        public TextFileSourceModel FileSourceShared
        { 
            get => _fileSourceSharedModel; 
        }
        #endregion
        #region Current File Source
        public TextFileSourceModel FileSourceCurrent
        {
            get => _fileSourceCurrentModel;
            set
            {
                // EnableFileSourceCurrent is derived from this field, so its notification is
                // raised whenever the model is replaced.
                if (SetAndNotify(ref _fileSourceCurrentModel, value))
                {
                    RaisePropertyChanged(nameof(EnableFileSourceCurrent));
                }
            }
        }

        /// <summary>
        /// Compares references. A file without its own DelimitersSource is given the shared model,
        /// so this is false and only the shared settings are editable. A file with its own rules
        /// gets a separate model, so this is true.
        /// </summary>
        public bool EnableFileSourceCurrent => _fileSourceCurrentModel != null &&
            _fileSourceCurrentModel != _fileSourceSharedModel;
        #endregion

        #region File Output
        public TextFileOutputModel FileOutput => _fileOutputModel;

        #endregion

        #region File References
        public BoundItemCollectionSelect<FileReference, ItemSelect<FileReference>> ViewFileReferences => _viewFileReferences;
        public ItemSelect<FileReference> CurrentFileReference
        {
            get => _currentFileReference;
            set
            {
                if (SetAndNotify(ref _currentFileReference, value))
                {
                    // A new TextFileSourceModel is built on each selection change. The preview is
                    // not loaded here; marking the flag and enabling the timer defers the load to
                    // a later timer tick.
                    FileSourceCurrent = _currentFileReference?.Model?.DelimitersSource == null
                        ? _fileSourceSharedModel
                        : new TextFileSourceModel(_currentFileReference.Model.DelimitersSource);
                    _flagLoadPreview.MarkChange();
                    _timerUpdate.IsEnabled = true;
                }
            }
        }
        #endregion

        #region Preview Background Task
        /// <summary>
        /// Returns the same tracker as TaskLoadPreviewTable under a second name. The setter below
        /// raises notifications for both.
        /// </summary>
        public ITracker TaskBackground => _trackerLoadPreviewTable;
        public ITracker TaskLoadPreviewTable
        {
            get => _trackerLoadPreviewTable;
            set
            {
                if (SetAndNotify(ref _trackerLoadPreviewTable, value))
                {
                    RaisePropertyChanged(nameof(IsLoadingData));
                    RaisePropertyChanged(nameof(TaskBackground));
                }
            }
        }

        public InvertableBool IsLoadingData
        {
            get
            {
                // A null tracker means no load is in progress, so null reads as not loading.
                if (_trackerLoadPreviewTable != null)
                    return !_trackerLoadPreviewTable.IsCompleted();
                return false;
            }
        }
        #endregion

        #region Issue Warnings
        public bool ShowWarningSourceTableShared => false;
        public bool ShowWarningSourceTable {
            get
            {
                // Warns when there is nothing to merge, or when any listed file reports through
                // CanExecute that it cannot run.
                if (Operation.FileList.Count == 0)
                    return true;
                if (Operation.FileList.Any(fr => !fr.CanExecute()))
                    return true;
                return false;
            }
        }
        public bool ShowWarningMergeOptions => false;
        public bool ShowWarningOutputTable
        {
            get
            {
                if (String.IsNullOrEmpty(Operation.FileNameOutput))
                    return true;
                // Warns when the output name equals any input file name, ignoring case under the
                // current culture. For example, input "data\a.csv" and output "DATA\A.CSV" match,
                // so the merge would write over one of its own inputs. Only the strings are
                // compared, not resolved paths.
                if (Operation.FileList.Any(fr => String.Equals(fr.FileName, Operation.FileNameOutput, StringComparison.CurrentCultureIgnoreCase)))
                    return true;

                return false;
            }
        }
        #endregion
        #endregion

        #region Public Bindable Commands
        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always see
        /// the same RelayCommand instance.
        /// </summary>
        public RelayCommand CommandAddFolder => _relayCmdAddFolder ??
           (_relayCmdAddFolder = new RelayCommand(ActionAddFolder, ActionCanAddFolder));
        public RelayCommand CommandAddFiles => _relayCmdAddFiles ??
           (_relayCmdAddFiles = new RelayCommand(ActionAddFiles, ActionCanAddFiles));
        public RelayCommand CommandRemoveFile => _relayCmdRemoveFile ??
           (_relayCmdRemoveFile = new RelayCommand(ActionRemoveFile, ActionCanRemoveFile));
        public RelayCommand CommandClearFiles => _relayCmdClearFiles ??
           (_relayCmdClearFiles = new RelayCommand(ActionClearFiles, ActionCanClearFiles));
        public RelayCommand CommandBrowseOutput => _relayCmdBrowseOutput ??
           (_relayCmdBrowseOutput = new RelayCommand(ActionBrowseOutput, ActionCanBrowseOutput));
        #endregion

        #region Local Events Handler
        private void ActionAddFolder(object objParams)
        {
            var messageShowOpenFolder = new MsgShowOpenFolder()
            {
                Description = "Select folder to add files from"
            };

            // Proceeds only when the mediator delivered the message and the dialog set Proceed.
            if (ApplicationInstance.Current.Mediator
                .SendOne(this, messageShowOpenFolder) && messageShowOpenFolder.Proceed)
            {
                var filter = new FilterAcceptReject();
                var info = new DirectoryInfo(messageShowOpenFolder.SelectedPath);

                foreach (var extension in DataApp.Shared.Engine.FormatList.Helper.DataProfileHelper
                    .GetAllExtensions(SharedResources.DataProfiles))
                {
                    // Each known extension is accepted plain and in two gzip forms. For example,
                    // "csv" gives "*.csv", "*.csv.gz" and "*.csv.gzip".
                    filter.AcceptFilter.Add($"*.{extension}");
                    filter.AcceptFilter.Add($"*.{extension}.gz");
                    filter.AcceptFilter.Add($"*.{extension}.gzip");
                }

                // Import only files we know about
                foreach (var file in info.EnumerateFiles())
                {
                    // EnumerateFiles() lists only the top level of the chosen folder. Each
                    // matching file is appended as a new FileReference without checking the list
                    // for an existing entry with the same name.
                    if (filter.TestFile(file.FullName))
                        Operation.FileList.Add(new FileReference(file.FullName));
                }
            }
        }
        private Boolean ActionCanAddFolder(object objParams)
        {
            return true;
        }
        private void ActionAddFiles(object objParams)
        {
            var messageShowOpenFile = new MsgShowOpenFile()
            {
                Title = "Select file(s) to add",
                Filter = 
                    "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|" +
                    "All Files (*.*)|*.*",
                Multiselect = true
            };

            if (ApplicationInstance.Current.Mediator
                .SendOne(this, messageShowOpenFile) && messageShowOpenFile.Proceed)
            {
                // Multiselect is on, so every selected name is appended in the order the dialog
                // returns them.
                foreach (var file in messageShowOpenFile.FileNames)
                    Operation.FileList.Add(new FileReference(file));
            }
        }
        private Boolean ActionCanAddFiles(object objParams)
        {
            return true;
        }
        private void ActionRemoveFile(object objParams)
        {
            // The command parameter is resolved to the bound list item. When it cannot be
            // resolved, nothing is removed, and ActionCanRemoveFile keeps the command disabled in
            // that case.
            var fileItem = objParams.GetParameter<ItemSelect<FileReference>>();

            if (fileItem != null)
            {
                Operation.FileList.Remove(fileItem.Model);
            }
        }
        private Boolean ActionCanRemoveFile(object objParams)
        {
            return objParams.GetParameter<ItemSelect<FileReference>>() != null;
        }
        private void ActionClearFiles(object objParams)
        {
            Operation.FileList.Clear();
        }
        private Boolean ActionCanClearFiles(object objParams)
        {
            // Disables Clear when the list is already empty.
            return Operation.FileList.Count > 0;
        }
        private void ActionBrowseOutput(object objParams)
        {
            var messageShowSaveFile = new MsgShowSaveFile()
            {
                Title = "Select Output File",
                Filter = 
                    "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|" +
                    "All Files (*.*)|*.*",
                FileName = Operation.FileNameOutput
            };

            if (ApplicationInstance.Current.Mediator
                .SendOne(this, messageShowSaveFile) && messageShowSaveFile.Proceed)
            {
                // The output name is replaced only when the dialog is confirmed. Cancelling keeps
                // the prefilled current name.
                Operation.FileNameOutput = messageShowSaveFile.FileName;
            }
        }
        private Boolean ActionCanBrowseOutput(object objParams)
        {
            return true;
        }

        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            // CompleteChange runs only when a load actually started. If no file is selected, or
            // the file does not exist, the change stays pending.
            if (_flagLoadPreview.PeekChange() && StartLoadPreview())
            {
                _flagLoadPreview.CompleteChange();
            }

            // While a change stays pending the timer keeps running, so a failed start is retried
            // every 50 ms until it succeeds or the flag reports nothing pending.
            if (!_flagLoadPreview.ChangePending)
                _timerUpdate.IsEnabled = false;

        }

        private void _previewCurrent_TableLoading(object sender, EventArgs e)
        {
            
        }
        private void _previewCurrent_TableLoaded(object sender, EventArgs e)
        {
            
        }

        private void _viewFileReferences_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            
        }
        #endregion

        #region Event Handler
        protected override void OnOperationChange(OperationChangeEventArgs args)
        {
            // Matches on the property name string alone, so a change to any property carrying one
            // of these names triggers the case.
            switch (args.PropertyName)
            {
                case nameof(FileReference.DelimitersSource):
                    // Applies the same choice of model as the CurrentFileReference setter, so
                    // replacing a file's delimiter source swaps the panel between the shared and
                    // per-file editors.
                    FileSourceCurrent = _currentFileReference?.Model?.DelimitersSource == null
                        ? _fileSourceSharedModel
                        : new TextFileSourceModel(_currentFileReference.Model.DelimitersSource);
                    break;
                case nameof(DelimitersRuleSource.FirstRowIsHeader):
                case nameof(DelimitersRuleSource.EncodingSpecific):
                case nameof(DelimitersRuleSource.ProfilesEnabled):
                case nameof(DelimitersRuleSource.AutoDetectEnabled):
                case nameof(DelimitersRuleSource.AutoDetectUseProfileOpenClose):
                case nameof(DelimitersRuleSource.AutoDetectUseProfileEscape):
                case nameof(DelimitersRuleSource.LinesToSkip):
                case nameof(DelimitersRuleSource.MaxCellSize):
                case nameof(DelimitersRuleSource.Encoding):
                case nameof(DelimitersRuleSource.FieldOpen):
                case nameof(DelimitersRuleSource.FieldClose):
                case nameof(DelimitersRuleSource.FieldSeparate):
                    // Any change to a delimiter rule alters how the file parses, so a preview
                    // reload is scheduled through the debounce flag rather than started at once.
                    _flagLoadPreview.MarkChange();
                    _timerUpdate.IsEnabled = true;
                    break;
            }

            
            switch (args.Action)
            {
                case OperationChangeAction.Changed:
                case OperationChangeAction.Added:
                case OperationChangeAction.Removed:
                    // Edits, additions and removals can change the file list and output name that
                    // the warnings read, so both warnings are re-evaluated.
                    RaisePropertyChanged(nameof(ShowWarningSourceTable));
                    RaisePropertyChanged(nameof(ShowWarningOutputTable));
                    break;
            }
        }
        #endregion

        #region Local Methods
        private bool StartLoadPreview()
        {
            string fullFileName = _currentFileReference?.Model?.FileName;

            // A false return leaves the debounce change pending, so the timer tick retries on its
            // next run.
            if (String.IsNullOrEmpty(fullFileName))
            {
                return false;
            }
            if (!File.Exists(fullFileName))
            {
                return false;
            }

            // Splits the full path for the descriptor. For example, "data\a.csv" gives file
            // "a.csv" and directory "data".
            var fileName = Path.GetFileName(fullFileName);
            var dirName = Path.GetDirectoryName(fullFileName);
            
            // Cleared before the new descriptor is assigned, so the preview sees a change even
            // when the new source describes the same file.
            _previewCurrent.Source = null;

            // The preview is built from the current file's model, which is the shared model when
            // the file has no delimiter settings of its own.
            _previewCurrent.Source = 
                Engine.Macro.DelimeterHelper.CreateSourceDescriptor((_fileSourceCurrentModel ?? _fileSourceSharedModel).Delimeters,
                    dirName, fileName, (s) => _ResolveProfile(s));

            // The load counts as started only if the preview reports that it is loading after the
            // new source is set.
            return _previewCurrent.IsLoadingData;
        }

        private bool StartLoadPreviewTable()
        {
            return false;
        }

        private void CancelLoadPreviewTable()
        {
            // Does nothing when no tracker is held.
            _trackerLoadPreviewTable?.Cancel();
        }

        private void AsyncLoadPreviewTableComplete(ITracker<CreateJoinPreviewResult> tracker)
        {
            // Called from another thread
                // Need to dispatch back to UI thread
            
            Action<ITracker<CreateJoinPreviewResult>> actAction = SyncLoadPreviewTableComplete;
            // BeginInvoke queues the call on the UI dispatcher and returns without waiting for it
            // to run.
            Application.Current.Dispatcher.BeginInvoke(actAction, tracker);
        }

        private void SyncLoadPreviewTableComplete(ITracker<CreateJoinPreviewResult> tracker)
        {
            // Cleared first, so that IsLoadingData reads false and its notification is raised
            // before the result is read.
            TaskLoadPreviewTable = null;
            try
            {
                // Any exception raised when reading the result is caught and discarded, so the
                // method still reaches the command requery.
                var result = tracker.Result;
            }
            catch (Exception)
            {
            }
            // Prompts WPF to query CanExecute again on every command, so buttons reflect the
            // finished load.
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion

        #region Timer / Debouce Objects
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher thread it was created on, so the tick
        /// handler can touch bound properties directly.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
        private readonly DebounceFlag _flagLoadPreview = new DebounceFlag(100, true);
        #endregion

        #region Backing Properties

        #region Page Index
        private PageID _pageIndex;

        #endregion
        #region Shared Source
        private readonly TextFileSourceModel _fileSourceSharedModel;
        /// <summary>
        /// Null before the first selection, otherwise either the same instance as
        /// _fileSourceSharedModel or a model built for the selected file.
        /// </summary>
        private TextFileSourceModel _fileSourceCurrentModel;
        #endregion
        #region Shared Preview
        private DataPreviewDualModel _previewCurrent;
        #endregion

        #region File Output
        private readonly TextFileOutputModel _fileOutputModel;
        #endregion

        #region File References
        private readonly BoundItemCollectionSelect<FileReference, ItemSelect<FileReference>> _viewFileReferences;
        private ObservableToBoundAdaptor<FileReference, ItemSelect<FileReference>> _viewFileReferencesAdaptor;
        /// <summary>
        /// The selected list item. Its Model supplies the file name and any per-file delimiter
        /// rules used by the preview.
        /// </summary>
        private ItemSelect<FileReference> _currentFileReference;
        #endregion

        #region Relay Commands
        private RelayCommand _relayCmdAddFolder;
        private RelayCommand _relayCmdAddFiles;
        private RelayCommand _relayCmdRemoveFile;
        private RelayCommand _relayCmdClearFiles;
        private RelayCommand _relayCmdBrowseOutput;
        #endregion

        #region Background / Foreground Tasks
        private ITracker _trackerLoadPreviewTable;
        #endregion

        #endregion
    }
}
