/*
 * Holds the view state for editing a merge-column operation: a left and a right source text file,
 * link maps that pair a left column with a right column, the columns to output from each side, and
 * an output file. Changes to the operation reach OnOperationChange, which marks one of three flags
 * and enables a 50 ms DispatcherTimer. Each tick starts the matching load and completes the flag
 * only if the load actually began. When a side's table loads, its columns fill the lists, and
 * SyncColumnSelections and SyncColumnMap reconcile the stored operation against those columns.
 * During that reconcile, _syncingChecks keeps the check handlers from writing back. The join
 * preview runs through Messenger.Start, and its result is marshalled back to the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DataTools.Engine.Actions.Preview;
using DataTools.Engine.Macro;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Events;
using DataTools.WPFGUI.ViewControl.PreviewSource;
using DataTools.WPFGUI.ViewControl.PreviewVirtual;
using DataTools.WPFGUI.ViewControl.TextFileInput;
using DataTools.WPFGUI.ViewControl.TextFileOutput;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.Shared;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.MVVM.Extensions;


namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    /// <summary>
    /// Operation comes from the base class; its change notifications are handled by the
    /// OnOperationChange override below.
    /// </summary>
    public class EditPanel_MergeColumnModel : EditPanel_BaseModel<OperationDefinition_MergeColumn>
    {
        /// <summary>
        /// PageIndex casts directly to and from these values, so each member equals its integer
        /// page position, 0 to 4.
        /// </summary>
        private enum PageID
        {
            LeftTable = 0,
            RightTable = 1,
            Link = 2,
            OutputColumns= 3,
            OutputTable = 4,
        }


        /// <summary>
        /// The three preview models are not readonly because DisposeObject nulls them.
        /// SyncLoadPreviewTableComplete treats a null _previewVirtual as "already disposed".
        /// </summary>
        private PageID _pageIndex = default;
        private DataPreviewDualModel _previewLeft = null;
        private DataPreviewDualModel _previewRight = null;
        private DataPreviewVirtualModel _previewVirtual = null;

        /// <summary>
        /// Each wraps one of the operation's delimiter settings objects, passed in by the
        /// constructor.
        /// </summary>
        private readonly TextFileSourceModel _fileSourceLeftModel = null;
        private readonly TextFileSourceModel _fileSourceRightModel = null;
        private readonly TextFileOutputModel _fileOutputModel = null;

        /// <summary>
        /// Enabled whenever a flag is marked. It disables itself once no flag reports a pending
        /// change.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new();

        /// <summary>
        /// Mirrors Operation.ColumnMap through _viewColumnMapAdaptor, sorted by ColumnMapComparer.
        /// </summary>
        private readonly BoundItemCollectionSelect<ColumnMap, ItemSelect<ColumnMap>> _viewColumnMap = new(rule => new(rule)) { SortComparer = new ColumnMapComparer() };
        private ObservableToBoundAdaptor<ColumnMap, ItemSelect<ColumnMap>> _viewColumnMapAdaptor;
        /// <summary>
        /// Left columns not yet used by any map. Adding a map moves a column out of this list, and
        /// removing the map puts it back.
        /// </summary>
        private readonly BoundItemCollectionSelect<ColumnRef, ItemSelect<ColumnRef>> _viewColumnMapLeft = new(rule => new(rule)) { SortComparer = new ColumnRefComparer() };
        /// <summary>
        /// Check lists of the loaded left and right columns. A check change adds the column to, or
        /// removes it from, Operation.ColumnsLeft or Operation.ColumnsRight.
        /// </summary>
        private readonly BoundItemCollectionCheck<ColumnRef, ItemCheck<ColumnRef>> _viewColumnRefsLeft = new(rule => new(rule)) { SortComparer = new ColumnRefComparer() };
        private readonly BoundItemCollectionCheck<ColumnRef, ItemCheck<ColumnRef>> _viewColumnRefsRight = new(rule => new(rule)) { SortComparer = new ColumnRefComparer() };

        /// <summary>
        /// Each table load creates new ColumnRef instances, so every lookup between loaded and
        /// stored columns matches by this comparer rather than by reference.
        /// </summary>
        private readonly ColumnRefComparer _columnRefComparer = new();

        /// <summary>
        /// One flag per background load: left columns, right columns and the join preview.
        /// </summary>
        private readonly DebounceFlag _flagLoadLeft = new(100, true);
        private readonly DebounceFlag _flagLoadRight = new(100, true);
        private readonly DebounceFlag _flagLoadPreview = new(100, true);

        private RelayCommand _relayCmdBrowseFile = null;
        private RelayCommand _relayCmdAddColumnMap = null;
        private RelayCommand _relayCmdRemoveColumnMap = null;

        /// <summary>
        /// True while this class itself sets checks or rebinds maps, so the CheckChanged handlers
        /// skip writing those changes back into Operation.
        /// </summary>
        private bool _syncingChecks = false;

        private ITracker _trackerLoadPreviewTable = null;

        /// <summary>
        /// The timer is enabled last, after all subscriptions exist, so the first tick can start
        /// whatever loads the flags report.
        /// </summary>
        public EditPanel_MergeColumnModel(IViewModel zoneArea, OperationDefinition_MergeColumn operationDefinition)
            : base(zoneArea, operationDefinition)
        {
            _fileSourceLeftModel = new(Operation.DelimitersSourceLeft);
            _fileSourceRightModel = new(Operation.DelimitersSourceRight);
            _fileOutputModel = new(Operation.DelimetersOutput);
            _viewColumnMapAdaptor = new(Operation.ColumnMap, _viewColumnMap, false);

            _previewLeft = new();
            _previewRight = new();
            _previewVirtual = new();

            _previewLeft.TableLoading += _previewLeft_TableLoading;
            _previewLeft.TableLoaded += _previewLeft_TableLoaded;
            _previewRight.TableLoading += _previewRight_TableLoading;
            _previewRight.TableLoaded += _previewRight_TableLoaded;

            _viewColumnMap.CollectionChanged += _viewColumnMap_CollectionChanged;
            _viewColumnRefsLeft.CollectionChanged += _viewColumnRefsLeft_CollectionChanged;
            _viewColumnRefsLeft.CheckChanged += _viewColumnRefsLeft_CheckChanged;
            _viewColumnRefsRight.CollectionChanged += _viewColumnRefsRight_CollectionChanged;
            _viewColumnRefsRight.CheckChanged += _viewColumnRefsRight_CheckChanged;

            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
            _timerUpdate.IsEnabled = true;
        }

        /// <summary>
        /// The timer is stopped first so no tick can start a load on a preview that is about to be
        /// disposed. Handlers are detached before their sources are disposed.
        /// </summary>
        protected override void DisposeObject()
        {
            _timerUpdate.IsEnabled = false;
            _timerUpdate.Tick -= _timerUpdate_Tick;

            _viewColumnMap.CollectionChanged -= _viewColumnMap_CollectionChanged;
            _viewColumnRefsLeft.CollectionChanged -= _viewColumnRefsLeft_CollectionChanged;
            _viewColumnRefsLeft.CheckChanged -= _viewColumnRefsLeft_CheckChanged;
            _viewColumnRefsRight.CollectionChanged -= _viewColumnRefsRight_CollectionChanged;
            _viewColumnRefsRight.CheckChanged -= _viewColumnRefsRight_CheckChanged;

            _previewLeft.TableLoading -= _previewLeft_TableLoading;
            _previewLeft.TableLoaded -= _previewLeft_TableLoaded;
            _previewRight.TableLoading -= _previewRight_TableLoading;
            _previewRight.TableLoaded -= _previewRight_TableLoaded;

            if (_previewLeft is not null)
            {
                _previewLeft.Dispose();
                _previewLeft = null;
            }
            if (_previewRight is not null)
            {
                _previewRight.Dispose();
                _previewRight = null;
            }
            if (_previewVirtual is not null)
            {
                _previewVirtual.Dispose();
                _previewVirtual = null;
            }
            if (_viewColumnMapAdaptor is not null)
            {
                _viewColumnMapAdaptor.Dispose();
                _viewColumnMapAdaptor = null;
            }

            base.DisposeObject();
        }
        #region Properties - Main
        /// <summary>
        /// Integer face of PageName for binding. Setting it goes through PageName, so both
        /// properties are notified.
        /// </summary>
        public int PageIndex
        {
            get => (int)_pageIndex;
            set => PageName = (PageID)value;
        }
        private PageID PageName
        {
            get => _pageIndex;
            set
            {
                if (SetAndNotify(ref _pageIndex, value))
                {
                    switch (_pageIndex)
                    {
                        case PageID.LeftTable:
                            break;

                        case PageID.RightTable:
                            break;

                        case PageID.Link:
                            break;

                        case PageID.OutputColumns:
                            break;

                        case PageID.OutputTable:
                            break;

                    }
                    // PageIndex reads the same field, so its listeners are told as well.
                    RaisePropertyChanged("PageIndex");
                }
            }
        }
        public DataPreviewDualModel PreviewLeft => _previewLeft;
        public DataPreviewDualModel PreviewRight => _previewRight;
        public DataPreviewVirtualModel PreviewVirtual => _previewVirtual;
        public TextFileSourceModel FileSourceLeft => _fileSourceLeftModel;
        public TextFileSourceModel FileSourceRight => _fileSourceRightModel;
        public TextFileOutputModel FileOutput => _fileOutputModel;
        public BoundItemCollectionSelect<ColumnMap, ItemSelect<ColumnMap>> ViewColumnMap => _viewColumnMap;
        public BoundItemCollectionSelect<ColumnRef, ItemSelect<ColumnRef>> ViewColumnMapLeft => _viewColumnMapLeft;
        public BoundItemCollectionCheck<ColumnRef, ItemCheck<ColumnRef>> ViewColumnLeft => _viewColumnRefsLeft;
        public BoundItemCollectionCheck<ColumnRef, ItemCheck<ColumnRef>> ViewColumnRight => _viewColumnRefsRight;
        /// <summary>
        /// Alias of TaskLoadPreviewTable. Its change notice is raised by that property's setter.
        /// </summary>
        public ITracker TaskBackground => _trackerLoadPreviewTable;
        public ITracker TaskLoadPreviewTable
        {
            get => _trackerLoadPreviewTable;
            set
            {
                // IsLoadingData and TaskBackground both derive from the tracker field, so both are
                // re-announced whenever it changes.
                if (SetAndNotify(ref _trackerLoadPreviewTable, value))
                {
                    RaisePropertyChanged("IsLoadingData");
                    RaisePropertyChanged("TaskBackground");
                }
            }
        }
        /// <summary>
        /// False when there is no tracker; otherwise true until the tracker reports completion.
        /// SyncLoadPreviewTableComplete sets the tracker to null, and StartLoadPreviewTable will
        /// not start while this is true.
        /// </summary>
        public InvertableBool IsLoadingData => _trackerLoadPreviewTable == null ? (InvertableBool)false : (InvertableBool)!_trackerLoadPreviewTable.IsCompleted();
        /// <summary>
        /// True when the name is empty or no file exists at the path. File.Exists is checked on
        /// every read. OnOperationChange re-announces this property.
        /// </summary>
        public bool ShowWarningLeftTable
        {
            get
            {
                if (string.IsNullOrEmpty(Operation.FileNameLeft)) return true;
                if (!File.Exists(Operation.FileNameLeft)) return true;
                return false;
            }
        }
        public bool ShowWarningRightTable
        {
            get
            {
                if (string.IsNullOrEmpty(Operation.FileNameRight)) return true;
                if (!File.Exists(Operation.FileNameRight)) return true;
                return false;
            }
        }
        /// <summary>
        /// Counts maps whose CanExecute is true. For example, two maps that both return false give
        /// a count of 0, so the warning shows.
        /// </summary>
        public bool ShowWarningLink
        {
            get
            {
                if (Operation.ColumnMap.Count(link => link.CanExecute()) == 0) return true;
                return false;
            }
        }
        /// <summary>
        /// Shown only when both output lists are empty; a single checked column on either side
        /// clears it.
        /// </summary>
        public bool ShowWarningOutputColumns
        {
            get
            {
                if (Operation.ColumnsLeft.Count == 0 && Operation.ColumnsRight.Count == 0) return true;
                return false;
            }
        }
        /// <summary>
        /// Compares the output name with each source name as plain strings, ignoring case under the
        /// current culture. The output name "A.csv" against a left file "a.csv" shows the warning.
        /// </summary>
        public bool ShowWarningOutputTable
        {
            get
            {
                if (string.IsNullOrEmpty(Operation.FileNameOutput)) return true;
                if (string.Equals(Operation.FileNameLeft, Operation.FileNameOutput, StringComparison.CurrentCultureIgnoreCase)) return true;
                if (string.Equals(Operation.FileNameRight, Operation.FileNameOutput, StringComparison.CurrentCultureIgnoreCase)) return true;
                return false;
            }
        }
        #endregion

        #region Properties - Command
        /// <summary>
        /// Each command is created on first read and reused afterwards.
        /// </summary>
        public RelayCommand CommandBrowseFile => _relayCmdBrowseFile ??= new RelayCommand(ActionBrowseFile, ActionCanBrowseFile);
        public RelayCommand CommandAddColumnMap => _relayCmdAddColumnMap ??= new RelayCommand(ActionAddColumnMap, ActionCanAddColumnMap);
        public RelayCommand CommandRemoveColumnMap => _relayCmdRemoveColumnMap ??= new RelayCommand(ActionRemoveColumnMap, ActionCanRemoveColumnMap);
        #endregion

        #region Command Methods
        /// <summary>
        /// The parameter chooses which file name to edit. The name is assigned only when the
        /// mediator delivered the message and the dialog set Proceed. OnOperationChange reloads a
        /// side on a "FileNameLeft" or "FileNameRight" change.
        /// </summary>
        private void ActionBrowseFile(object objParams)
        {
            string param = objParams.GetParameter(string.Empty);

            switch (param)
            {
                case "left":
                    MsgShowOpenFile msgFilePreviewTable = new()
                    {
                        Title = "Left Source File",
                        Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|All Files (*.*)|*.*",
                        FileName = Operation.FileNameLeft,
                    };
                    if (ApplicationInstance.Current.Mediator.SendOne(this, msgFilePreviewTable) && msgFilePreviewTable.Proceed)
                        Operation.FileNameLeft = msgFilePreviewTable.FileName;
                    break;

                case "right":
                    MsgShowOpenFile msgFilePreviewDirty = new()
                    {
                        Title = "Right Source File",
                        Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|All Files (*.*)|*.*",
                        FileName = Operation.FileNameRight,
                    };
                    if (ApplicationInstance.Current.Mediator.SendOne(this, msgFilePreviewDirty) && msgFilePreviewDirty.Proceed)
                        Operation.FileNameRight = msgFilePreviewDirty.FileName;
                    break;

                case "out":
                    MsgShowSaveFile msgDirtyFileOutput = new()
                    {
                        Title = "Output File",
                        Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|All Files (*.*)|*.*",
                        FileName = Operation.FileNameOutput,
                    };
                    if (ApplicationInstance.Current.Mediator.SendOne(this, msgDirtyFileOutput) && msgDirtyFileOutput.Proceed)
                        Operation.FileNameOutput = msgDirtyFileOutput.FileName;
                    break;
            }
        }
        /// <summary>
        /// Any parameter other than "left", "right" or "out" disables the command.
        /// </summary>
        private bool ActionCanBrowseFile(object objParams)
        {
            string param = objParams.GetParameter(string.Empty);
            return param == "left" || param == "right" || param == "out";

        }
        /// <summary>
        /// The selection is copied with ToList because the loop removes columns from
        /// _viewColumnMapLeft. Each new map has only ColumnLeft set. Until ColumnRight is set,
        /// SyncColumnMap drops that map on the next table load.
        /// </summary>
        private void ActionAddColumnMap(object objParams)
        {
            foreach (ColumnRef columnLeft in _viewColumnMapLeft.GetSelectedItems().ToList())
            {
                ColumnMap columnMap = new()
                {
                    ColumnLeft = columnLeft,
                };
                Operation.ColumnMap.Add(columnMap);
                _viewColumnMapLeft.Remove(columnLeft);
                // Relies on the adaptor having already mirrored the added map into _viewColumnMap.
                _viewColumnMap[columnMap].IsSelected = true;
            }
        }

        private bool ActionCanAddColumnMap(object objParam)
        {
            if (_viewColumnMapLeft == null)
                return false;

            return _viewColumnMapLeft.SelectedCount > 0;
        }

        /// <summary>
        /// Reverses ActionAddColumnMap. Each removed map's left column returns to
        /// _viewColumnMapLeft and is selected there.
        /// </summary>
        private void ActionRemoveColumnMap(object objParams)
        {
            foreach (ColumnMap columnMap in _viewColumnMap.GetSelectedItems().ToList())
            {
                Operation.ColumnMap.Remove(columnMap);
                _viewColumnMapLeft.Add(columnMap.ColumnLeft);
                _viewColumnMapLeft[columnMap.ColumnLeft].IsSelected = true;
            }
        }

        private bool ActionCanRemoveColumnMap(object objParam)
        {
            if (_viewColumnMap == null)
                return false;

            return _viewColumnMap.SelectedCount > 0;
        }
        #endregion

        #region Private - Event Raised - View
        /// <summary>
        /// A flag is completed only when its start method reports that the load began. For example,
        /// a missing left file makes StartLoadColumnsLeft return false, and the start is retried on
        /// later ticks.
        /// </summary>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            if (_flagLoadLeft.PeekChange() && StartLoadColumnsLeft())
                _flagLoadLeft.CompleteChange();
            if (_flagLoadRight.PeekChange() && StartLoadColumnsRight())
                _flagLoadRight.CompleteChange();
            if (_flagLoadPreview.PeekChange() && StartLoadPreviewTable())
                _flagLoadPreview.CompleteChange();

            if (_flagLoadLeft.ChangePending == false && _flagLoadRight.ChangePending == false && _flagLoadPreview.ChangePending == false)
                _timerUpdate.IsEnabled = false;
        }
        private void _previewLeft_TableLoading(object sender, EventArgs e) { }
        /// <summary>
        /// SourceTable may be null; LoadTableLeft then loads empty lists.
        /// </summary>
        private void _previewLeft_TableLoaded(object sender, EventArgs e)
        {
            LoadTableLeft(_previewLeft.SourceTable);
        }
        private void _previewRight_TableLoading(object sender, EventArgs e) { }
        private void _previewRight_TableLoaded(object sender, EventArgs e)
        {
            LoadTableRight(_previewRight.SourceTable);
        }
        private void _viewColumnMap_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { }
        private void _viewColumnRefsLeft_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { }
        /// <summary>
        /// Unchecking removes every stored column equal to the item under _columnRefComparer.
        /// Either change marks the join preview for a reload.
        /// </summary>
        private void _viewColumnRefsLeft_CheckChanged(BoundItemCollection<ColumnRef, ItemCheck<ColumnRef>> sender, BoundCheckChangeEventArgs<ColumnRef> args)
        {
            if (_syncingChecks)
                return;

            if (args.Item.IsChecked.GetValueOrDefault())
                Operation.ColumnsLeft.Add(args.Item.Model);
            else
                Operation.ColumnsLeft.Remove(col => _columnRefComparer.Equals(col, args.Item.Model));
            _flagLoadPreview.MarkChange();
            _timerUpdate.IsEnabled = true;

            RaisePropertyChanged("ShowWarningOutputColumns");
        }
        private void _viewColumnRefsRight_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { }
        /// <summary>
        /// Same as the left handler, applied to Operation.ColumnsRight.
        /// </summary>
        private void _viewColumnRefsRight_CheckChanged(BoundItemCollection<ColumnRef, ItemCheck<ColumnRef>> sender, BoundCheckChangeEventArgs<ColumnRef> args)
        {
            if (_syncingChecks)
                return;

            if (args.Item.IsChecked.GetValueOrDefault())
                Operation.ColumnsRight.Add(args.Item.Model);
            else
                Operation.ColumnsRight.Remove(col => _columnRefComparer.Equals(col, args.Item.Model));
            _flagLoadPreview.MarkChange();
            _timerUpdate.IsEnabled = true;

            RaisePropertyChanged("ShowWarningOutputColumns");
        }
        #endregion

        #region Private - Event Raised - Model
        /// <summary>
        /// A delimiter property name triggers a reload only on the side whose settings object
        /// raised it, matched by reference. Changes raised by the output delimiters match neither
        /// side. "ColumnRight" and the key-matching options rerun only the join preview.
        /// </summary>
        protected override void OnOperationChange(OperationChangeEventArgs args)
        {
            bool syncLeft = false;
            bool syncRight = false;
            bool syncPreview = false;

            switch (args.PropertyName)
            {
                case "FileNameLeft":
                    syncLeft = true;
                    break;

                case "FileNameRight":
                    syncRight = true;
                    break;

                case "FieldSeparate":
                case "ProfilesEnabled":
                case "AutoDetectEnabled":
                case "AutoDetectUseProfileOpenClose":
                case "AutoDetectUseProfileEscape":
                case "LinesToSkip":
                case "MaxCellSize":
                case "FirstRowIsHeader":
                case "EncodingSpecific":
                case "Encoding":
                case "FieldOpen":
                case "FieldClose":
                    if (args.Item == Operation.DelimitersSourceLeft)
                        syncLeft = true;
                    if (args.Item == Operation.DelimitersSourceRight)
                        syncRight = true;
                    break;

                case "ColumnRight":
                    syncPreview = true;
                    break;

                case "KeyIgnoreCase":
                case "KeyIgnoreDiacritics":
                case "KeyIgnoreWhiteSpace":
                case "KeyIgnorePunctuation":
                    syncPreview = true;
                    break;
            }

            if (syncLeft)
            {
                _flagLoadLeft.MarkChange();
                _timerUpdate.IsEnabled = true;
            }
            if (syncRight)
            {
                _flagLoadRight.MarkChange();
                _timerUpdate.IsEnabled = true;
            }
            if (syncPreview)
            {
                _flagLoadPreview.MarkChange();
                _timerUpdate.IsEnabled = true;
            }
            // ShowWarningOutputColumns is not raised here; the check handlers raise it.
            switch (args.Action)
            {
                case OperationChangeAction.Changed:
                case OperationChangeAction.Added:
                case OperationChangeAction.Removed:
                    RaisePropertyChanged("ShowWarningLeftTable");
                    RaisePropertyChanged("ShowWarningRightTable");
                    RaisePropertyChanged("ShowWarningOutputTable");
                    RaisePropertyChanged("ShowWarningLink");
                    break;
            }
        }

        /// <summary>
        /// Rebinds each map to the column instances from the latest loads and drops maps whose
        /// columns no longer exist. Distinct comes before ToDictionary because duplicate keys would
        /// make ToDictionary throw.
        /// </summary>
        private void SyncColumnMap()
        {
            try
            {
                Dictionary<ColumnRef, ColumnRef> dictLeft = _viewColumnRefsLeft.GetAllItems().Distinct(_columnRefComparer).ToDictionary(col => col, col => col, _columnRefComparer);
                Dictionary<ColumnRef, ColumnRef> dictRight = _viewColumnRefsRight.GetAllItems().Distinct(_columnRefComparer).ToDictionary(col => col, col => col, _columnRefComparer);

                _syncingChecks = true;
                _viewColumnMapAdaptor.HoldUpdates();

                // While either side has no loaded columns, the maps are left as they are, so
                // loading one side first does not discard them.
                if (dictLeft.Count > 0 && dictRight.Count > 0)
                {
                    // The index advances only when a map is kept, because RemoveAt shifts later
                    // maps down. Example: maps A-X, B-Y, C-(none) with left columns A, B, C and
                    // right column X. A-X is kept. B-Y is removed because Y is missing, and
                    // C-(none) then moves to index 1 and is removed too. Only A-X remains.
                    for (int index = 0; index < Operation.ColumnMap.Count; )
                    {
                        ColumnMap map = Operation.ColumnMap[index];

                        if (map.ColumnLeft is not null && map.ColumnRight is not null && dictLeft.TryGetValue(map.ColumnLeft, out ColumnRef colLeft) && dictRight.TryGetValue(map.ColumnRight, out ColumnRef colRight))
                        {
                            map.ColumnLeft = colLeft;
                            map.ColumnRight = colRight;
                            // A kept map's left column is already linked, so it is taken out of
                            // the list offered for new maps.
                            _viewColumnMapLeft.Remove(colLeft);
                            index++;
                        }
                        else
                        {
                            Operation.ColumnMap.RemoveAt(index);
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally so the adaptor's updates and the check handlers are restored
                // even if the rebinding throws.
                _viewColumnMapAdaptor.ReleaseUpdates();
                _syncingChecks = false;
            }
        }
        /// <summary>
        /// Checks each view item that the stored list contains. Then, if the view has any items, it
        /// drops stored columns that are not checked. Example: stored A, B, Z against loaded A, B,
        /// C checks A and B, removes Z, and leaves C unchecked. An empty view leaves the stored
        /// list untouched.
        /// </summary>
        private void SyncColumnSelections(BoundItemCollectionCheck<ColumnRef, ItemCheck<ColumnRef>> columnView, ColumnRefCollection columnSource)
        {
            try
            {
                _syncingChecks = true;
                HashSet<ColumnRef> setColsCurrent = new(columnSource, _columnRefComparer);
                columnView.SetCheckedItems(col => setColsCurrent.Contains(col));
                HashSet<ColumnRef> setColsView = new HashSet<ColumnRef>(columnView.GetCheckedItems(), _columnRefComparer);
                if (columnView.GetAllItems().Any())
                    columnSource.Remove(col => !setColsView.Contains(col));
            }
            finally
            {
                _syncingChecks = false;
            }
        }
        #endregion

        #region Load Preview Table
        /// <summary>
        /// Returns false when the file is missing, so the caller keeps the flag pending. The join
        /// preview is cleared too, since it depended on the old left table.
        /// </summary>
        private bool StartLoadColumnsLeft()
        {
            if (!File.Exists(Operation.FileNameLeft))
                return false;
            string dirName = Path.GetDirectoryName(Operation.FileNameLeft);
            string fileName = Path.GetFileName(Operation.FileNameLeft);

            _previewLeft.Source = null;
            _previewVirtual.Source = null;
            _previewLeft.Source = DelimeterHelper.CreateSourceDescriptor(_fileSourceLeftModel.Delimeters, dirName, fileName, _ResolveProfile);
            // The return value tells the timer whether the load actually started.
            return _previewLeft.IsLoadingData;
        }

        private bool StartLoadColumnsRight()
        {
            if (!File.Exists(Operation.FileNameRight))
                return false;
            string dirName = Path.GetDirectoryName(Operation.FileNameRight);
            string fileName = Path.GetFileName(Operation.FileNameRight);

            _previewRight.Source = null;
            _previewVirtual.Source = null;
            _previewRight.Source = DelimeterHelper.CreateSourceDescriptor(_fileSourceRightModel.Delimeters, dirName, fileName, _ResolveProfile);
            return _previewRight.IsLoadingData;
        }
        
        /// <summary>
        /// Both the output check list and the map-candidate list are filled from the same column
        /// list. Selections are then reconciled before the maps.
        /// </summary>
        public void LoadTableLeft(StageTable tableLeft)
        {
            var colView = tableLeft?.Columns.Select(col => new ColumnRef(col)).ToList() ?? new List<ColumnRef>();

            _viewColumnRefsLeft.Load(colView);
            _viewColumnMapLeft.Load(colView);

            SyncColumnSelections(_viewColumnRefsLeft, Operation.ColumnsLeft);
            SyncColumnMap();
        }
        public void LoadTableRight(StageTable tableRight)
        {
            var colView = tableRight?.Columns.Select(col => new ColumnRef(col)).ToList() ?? new List<ColumnRef>();

            _viewColumnRefsRight.Load(colView);

            SyncColumnSelections(_viewColumnRefsRight, Operation.ColumnsRight);
            SyncColumnMap();
        }

        /// <summary>
        /// Returns false while a join preview is still running, or while either table is missing.
        /// The flag then stays pending, and a later tick retries.
        /// </summary>
        private bool StartLoadPreviewTable()
        {
            if (IsLoadingData)
                return false;
            _previewVirtual.Source = null;

            if (_previewLeft.SourceTable != null && _previewRight.SourceTable != null)
            {
                // Passes the operation's own column lists, map list and key-matching options.
                CreateJoinPreviewParams arguments = new()
                {
                    Left = _previewLeft.SourceTable,
                    Right = _previewRight.SourceTable,
                    ColumnsLeft = Operation.ColumnsLeft,
                    ColumnsRight = Operation.ColumnsRight,
                    ColumnMap = Operation.ColumnMap,
                    IgnoreCase = Operation.KeyIgnoreCase,
                    IgnoreWhiteSpace = Operation.KeyIgnoreWhiteSpace,
                    IgnorePunctuation = Operation.KeyIgnorePunctuation,
                    IgnoreDiacritics = Operation.KeyIgnoreDiacritics
                };
                TaskLoadPreviewTable = Messenger.Start<CreateJoinPreviewAction, CreateJoinPreviewParams, CreateJoinPreviewResult>(arguments, AsyncLoadPreviewTableComplete);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Cancels the running join preview, if there is one.
        /// </summary>
        private void CancelLoadPreviewTable()
        {
            _trackerLoadPreviewTable?.Cancel();
        }
        /// <summary>
        /// The completion callback may arrive off the UI thread, so the work is posted to the
        /// application dispatcher.
        /// </summary>
        private void AsyncLoadPreviewTableComplete(ITracker<CreateJoinPreviewResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<CreateJoinPreviewResult>>(SyncLoadPreviewTableComplete), tracker);
        }
        /// <summary>
        /// Clearing the tracker first makes IsLoadingData false, so the next tick can start another
        /// preview. Any exception while reading the result leaves the preview empty.
        /// </summary>
        private void SyncLoadPreviewTableComplete(ITracker<CreateJoinPreviewResult> tracker)
        {
            if (_previewVirtual is null)
                return;
            TaskLoadPreviewTable = null;
            try
            {
                CreateJoinPreviewResult result = null;

                result = tracker.Result;

                if (result is not null)
                    _previewVirtual.Source = result.Result;
                else
                    _previewVirtual.Source = null;
            }
            catch (Exception) 
            {
                _previewVirtual.Source = null;
            }
            // Prompts WPF to re-evaluate the commands' CanExecute after the load finishes.
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion
    }
}
