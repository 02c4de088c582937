/*
 * Acts as the view model for editing a row-deduplication operation, shown as four pages: source
 * table, options, output columns and output table. When the source file name or one of the listed
 * source delimiter settings changes, a debounce flag is marked and a 50 ms timer is started. Each
 * tick tries to load a preview of the source file, and the timer turns itself off once no change
 * is pending. When the preview table loads, its columns feed both column pickers, and picker
 * selections are copied back into the operation's key and output column lists. Warning properties
 * are re-raised on those changes so the view can flag incomplete pages.
 */
using System.IO;
using DataApp.Shared.WPFGUI.Shared;
using DataTools.Engine.Macro;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Events;
using DataTools.WPFGUI.ViewControl.ColumnSelectMulti;
using DataTools.WPFGUI.ViewControl.PreviewSource;
using DataTools.WPFGUI.ViewControl.TextFileInput;
using DataTools.WPFGUI.ViewControl.TextFileOutput;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;
using DataTools.WPFGUI.WindowView.Main.Interface;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    public class EditPanel_DeduplicateRowModel : EditPanel_BaseModel<OperationDefinition_DeduplicateRow>
    {
        /// <summary>
        /// The integer values follow declaration order (SourceTable = 0 through OutputTable = 3),
        /// and PageIndex casts to and from them, so reordering these members changes which page an
        /// index selects.
        /// </summary>
        private enum PageID
        {
            SourceTable,
            Options,
            OutputColumns,
            OutputTable,
        }

        private PageID _pageIndex;
        private DataPreviewDualModel _previewSource;
        private readonly TextFileSourceModel _fileSourceSourceModel;
        private readonly TextFileOutputModel _fileOutputModel;
        private readonly ColumnSelectMultiControlModel _columnSelectKeys;
        private readonly ColumnSelectMultiControlModel _columnSelectOutput;
        private RelayCommand _relayCmdBrowseFile;
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
        /// <summary>
        /// OnOperationChange marks this flag, and the timer tick reads it and completes it.
        /// </summary>
        private readonly DebounceFlag _flagLoadSource = new DebounceFlag(100, true);


        public EditPanel_DeduplicateRowModel(IViewModel zoneArea, OperationDefinition_DeduplicateRow operationDefinition)
                : base(zoneArea, operationDefinition)
        {
            _fileSourceSourceModel = new TextFileSourceModel(Operation.DelimitersSourceSource);
            _fileOutputModel = new TextFileOutputModel(Operation.DelimetersOutput);
            _columnSelectKeys = new ColumnSelectMultiControlModel(true);
            _columnSelectOutput = new ColumnSelectMultiControlModel(false);

            _columnSelectKeys.SelectedTitle = "Key Columns";
            // These handlers copy each picker's selection into the operation and are detached
            // again in DisposeObject.
            _columnSelectKeys.ViewColumnsSelected.CollectionChanged += KeyColumnsSelected_CollectionChanged;

            _columnSelectOutput.SelectedTitle = "Output Columns";
            _columnSelectOutput.ViewColumnsSelected.CollectionChanged += OutputColumnsSelected_CollectionChanged;

            _previewSource = new DataPreviewDualModel();
            _previewSource.TableLoading += _previewSource_TableLoading;
            _previewSource.TableLoaded += _previewSource_TableLoaded;


            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
            // The timer starts enabled and keeps running until the flag reports no pending change.
            _timerUpdate.IsEnabled = true;
        }

        /// <summary>
        /// Every handler attached in the constructor is detached here, and the timer is stopped,
        /// before the preview is disposed.
        /// </summary>
        protected override void DisposeObject()
        {
            _timerUpdate.IsEnabled = false;
            _timerUpdate.Tick -= _timerUpdate_Tick;


            _columnSelectKeys.ViewColumnsSelected.CollectionChanged -= KeyColumnsSelected_CollectionChanged;
            _columnSelectOutput.ViewColumnsSelected.CollectionChanged -= OutputColumnsSelected_CollectionChanged;

            _previewSource.TableLoading -= _previewSource_TableLoading;
            _previewSource.TableLoaded -= _previewSource_TableLoaded;

            if (_previewSource != null)
            {
                _previewSource.Dispose();
                _previewSource = null;
            }
            base.DisposeObject();
        }

        /// <summary>
        /// Exposes the page as an int for binding. For example, setting 2 goes through PageName and
        /// selects OutputColumns.
        /// </summary>
        public int PageIndex
        {
            get { return (int)_pageIndex; }
            set { PageName = (PageID)value; }
        }

        private PageID PageName
        {
            get { return _pageIndex; }
            set
            {
                // PageIndex is raised only when the value actually changed, because it is a second
                // view of the same field.
                if (SetAndNotify(ref _pageIndex, value))
                {
                    RaisePropertyChanged(nameof(PageIndex));
                }
            }
        }

        public DataPreviewDualModel PreviewSource
        {
            get { return _previewSource; }
        }

        public TextFileSourceModel FileSourceSource
        {
            get { return _fileSourceSourceModel; }
        }

        public TextFileOutputModel FileOutput
        {
            get { return _fileOutputModel; }
        }


        public ColumnSelectMultiControlModel ColumnSelectKeys
        {
            get { return _columnSelectKeys; }
        }

        public ColumnSelectMultiControlModel ColumnSelectOutput
        {
            get { return _columnSelectOutput; }
        }

        /// <summary>
        /// Returns true when the source name is empty or no file exists at that path. It is
        /// re-evaluated on every read.
        /// </summary>
        public bool ShowWarningSourceTable
        {
            get
            {
                if (string.IsNullOrEmpty(Operation.FileNameSource))
                {
                    return true;
                }
                if (File.Exists(Operation.FileNameSource) == false)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true while no key column is selected.
        /// </summary>
        public bool ShowWarningOptions
        {
            get
            {
                if (Operation.ColumnsKey.Count == 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true while no output column is selected.
        /// </summary>
        public bool ShowWarningOutputColumns
        {
            get
            {
                if (Operation.ColumnsOutput.Count == 0)
                {
                    return true;
                }

                return false;
            }
        }

        public bool ShowWarningOutputTable
        {
            get
            {
                if (string.IsNullOrEmpty(Operation.FileNameOutput))
                {
                    return true;
                }
                // Returns true when the output would overwrite the source. The names are compared
                // case-insensitively under the current culture, so "Data.csv" and "data.CSV" count
                // as the same file.
                if (string.Equals(Operation.FileNameSource, Operation.FileNameOutput, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
                return false;
            }
        }


        public RelayCommand CommandBrowseFile
        {
            // The command is created on first access and reused afterwards.
            get { return _relayCmdBrowseFile ?? (_relayCmdBrowseFile = new RelayCommand(ActionBrowseFile, ActionCanBrowseFile)); }
        }

        /// <summary>
        /// The parameter picks the dialog: "left" opens an open-file dialog for the source, "out"
        /// opens a save dialog for the output, and any other value does nothing. A file name is
        /// stored only if the mediator delivers the message and the user proceeds.
        /// </summary>
        private void ActionBrowseFile(object objParams)
        {
            var sourceName = objParams.GetParameter(string.Empty);
            switch (sourceName)
            {
                case "left":
                {
                    var msg = new MsgShowOpenFile()
                    {
                        Title = "Source Source File",
                        Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|All Files (*.*)|*.*",
                        FileName = Operation.FileNameSource,
                    };
                    if (ApplicationInstance.Current.Mediator.SendOne(this, msg) && msg.Proceed)
                    {
                        Operation.FileNameSource = msg.FileName;
                    }
                    break;
                }
                case "out":
                {
                    var msg = new MsgShowSaveFile()
                    {
                        Title = "Output File",
                        Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt|All Files (*.*)|*.*",
                        FileName = Operation.FileNameOutput,
                    };
                    if (ApplicationInstance.Current.Mediator.SendOne(this, msg) && msg.Proceed)
                    {
                        Operation.FileNameOutput = msg.FileName;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The command is enabled for "left", "right" or "out" and disabled for any other
        /// parameter.
        /// </summary>
        private bool ActionCanBrowseFile(object objParams)
        {
            var sourceName = objParams.GetParameter(string.Empty);
            if (sourceName == "left" || sourceName == "right" || sourceName == "out")
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// The flag is completed only when a preview load actually started. If the file is missing,
        /// the change stays pending and loading is retried on the next tick.
        /// </summary>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            if (_flagLoadSource.PeekChange())
            {
                if (StartLoadColumnsSource())
                {
                    _flagLoadSource.CompleteChange();
                }
            }

            // Stopping the timer when nothing is pending means it runs only after
            // OnOperationChange re-enables it.
            if (_flagLoadSource.ChangePending == false)
            {
                _timerUpdate.IsEnabled = false;
            }
        }


        private void _previewSource_TableLoading(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Both pickers get the same column list. When no table is loaded it is null, which clears
        /// them.
        /// </summary>
        private void _previewSource_TableLoaded(object sender, EventArgs e)
        {
            _columnSelectKeys.SourceColumns = _previewSource.SourceTable?.Columns;
            _columnSelectOutput.SourceColumns = _previewSource.SourceTable?.Columns;
        }


        /// <summary>
        /// The key list is rebuilt from the picker's whole current selection rather than from the
        /// event's delta, so it always mirrors the picker's contents and order.
        /// </summary>
        private void KeyColumnsSelected_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Operation.ColumnsKey.Load(_columnSelectKeys.ViewColumnsSelected.Select(col =>
            {
                return new ColumnRef(col.Column);
            }));
            RaisePropertyChanged(nameof(ShowWarningOptions));
        }

        /// <summary>
        /// Works the same way as the key handler, but for the output column list and its warning.
        /// </summary>
        private void OutputColumnsSelected_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Operation.ColumnsOutput.Load(_columnSelectOutput.ViewColumnsSelected.Select(col =>
            {
                return new ColumnRef(col.Column);
            }));
            RaisePropertyChanged(nameof(ShowWarningOutputColumns));
        }


        /// <summary>
        /// A source reload is triggered by a FileNameSource change, or by one of the listed
        /// properties changing on the source delimiter rules. Any other property change leaves the
        /// preview alone.
        /// </summary>
        protected override void OnOperationChange(OperationChangeEventArgs args)
        {
            var changed = false;
            switch (args.PropertyName)
            {
                case nameof(OperationDefinition_DeduplicateRow.FileNameSource):
                    changed = true;
                    break;
            }
            // Delimiter properties are checked only on the source delimiter item, so a change on
            // the output delimiters does not reload the preview.
            if (changed == false && args.Item == Operation.DelimitersSourceSource)
            {
                switch (args.PropertyName)
                {
                    case nameof(DelimitersRuleSource.ProfilesEnabled):
                    case nameof(DelimitersRuleSource.AutoDetectEnabled):
                    case nameof(DelimitersRuleSource.AutoDetectUseProfileOpenClose):
                    case nameof(DelimitersRuleSource.AutoDetectUseProfileEscape):
                    case nameof(DelimitersRuleSource.LinesToSkip):
                    case nameof(DelimitersRuleSource.MaxCellSize):
                    case nameof(DelimitersRuleSource.FirstRowIsHeader):
                    case nameof(DelimitersRuleSource.EncodingSpecific):
                    case nameof(DelimitersRuleSource.Encoding):
                    case nameof(DelimitersRuleSource.FieldOpen):
                    case nameof(DelimitersRuleSource.FieldClose):
                    case nameof(DelimitersRuleSource.FieldSeparate):
                        changed = true;
                        break;
                }
            }
            if (changed)
            {
                _flagLoadSource.MarkChange();
                // The timer is re-enabled because the tick switches it off whenever nothing is
                // pending.
                _timerUpdate.IsEnabled = true;
            }

            // The two table warnings are refreshed on any changed, added or removed event,
            // whatever the property.
            switch (args.Action)
            {
                case OperationChangeAction.Changed:
                case OperationChangeAction.Added:
                case OperationChangeAction.Removed:
                    this.RaisePropertyChanged(nameof(ShowWarningSourceTable));
                    this.RaisePropertyChanged(nameof(ShowWarningOutputTable));
                    break;
            }
        }


        /// <summary>
        /// Returns false without touching the preview when the source file does not exist, so the
        /// caller keeps the change pending.
        /// </summary>
        private bool StartLoadColumnsSource()
        {
            if (File.Exists(Operation.FileNameSource) == false)
            {
                return false;
            }
            // The path is split into folder and file name because the source descriptor takes them
            // separately.
            var pathName = Path.GetDirectoryName(Operation.FileNameSource);
            var fileName = Path.GetFileName(Operation.FileNameSource);
            _previewSource.Source = null;
            _previewSource.Source = DelimeterHelper.CreateSourceDescriptor(_fileSourceSourceModel.Delimeters, pathName, fileName, _ResolveProfile);

            // This result tells the tick whether loading began, and only then is the flag
            // completed.
            return _previewSource.IsLoadingData;
        }
    }
}
