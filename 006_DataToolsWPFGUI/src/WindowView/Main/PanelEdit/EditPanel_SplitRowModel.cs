/*
 * Edits a row-split operation across four pages: source file, split options, output columns and
 * output file. OnOperationChange receives the property changes the operation reports and either
 * schedules a source reload or rebuilds the options sub-panel. A 50 ms timer paired with a
 * debounce flag performs the reload. When the preview table finishes loading, its columns flow
 * into the output column selector and the value sub-panel. Choosing a rule code replaces the
 * operation's split shape with a fresh default, and the ShowWarning properties are re-raised so
 * each page can flag what is still missing.
 */
using DataApp.Shared.WPFGUI.Shared;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Events;
using DataTools.WPFGUI.Model;
using DataTools.WPFGUI.ViewControl.ColumnSelectMulti;
using DataTools.WPFGUI.ViewControl.PreviewSource;
using DataTools.WPFGUI.ViewControl.TextFileInput;
using DataTools.WPFGUI.ViewControl.TextFileOutput;
using DataTools.WPFGUI.WindowView.Main.Interface;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Mapper;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Shared;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Threading;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit;

public class EditPanel_SplitRowModel : EditPanel_BaseModel<OperationDefinition_SplitRow>
{
    /// <summary>
    /// The numeric values are what PageIndex exposes as an integer, so their order matters; for
    /// example PageIndex 2 is OutputColumns.
    /// </summary>
    private enum PageID
    {
        SourceTable = 0,
        Options = 1,
        OutputColumns = 2,
        OutputTable = 3
    }

    private PageID _pageIndex = PageID.SourceTable;

    /// <summary>
    /// Starts empty so that the constructor's assignment of split_count counts as a change and
    /// builds the first split shape.
    /// </summary>
    private string _currentRuleCode = string.Empty;
    private DataPreviewDualModel _previewSource;

    /// <summary>
    /// Checks the debounce flag on each tick; it is enabled whenever a reload is marked and turns
    /// itself off once nothing is pending.
    /// </summary>
    private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
    /// <summary>
    /// Marked when a source setting changes, and cleared only after a preview load has actually
    /// started.
    /// </summary>
    private readonly DebounceFlag _flagLoadSource = new DebounceFlag(100, true);
    private readonly TextFileSourceModel _fileSourceSourceModel = null;
    private readonly TextFileOutputModel _fileOutputModel = null;
    private readonly ColumnSelectMultiControlModel _columnSelectOutput;
    /// <summary>
    /// The options sub-panel currently shown; it is replaced only through CurrentPanel, so the old
    /// panel is saved and disposed first.
    /// </summary>
    private IEditSubPanel? _activitySubPanel;
    private RelayCommand _relayCmdBrowseFile;

    public EditPanel_SplitRowModel(
        IViewModel zoneArea,
        OperationDefinition_SplitRow operationDefinition) : base(zoneArea, operationDefinition)
    {
        _fileSourceSourceModel = new TextFileSourceModel(Operation.DelimitersSourceSource);
        _fileOutputModel = new TextFileOutputModel(Operation.DelimetersOutput);
        _columnSelectOutput = new ColumnSelectMultiControlModel(false);

        _columnSelectOutput.SelectedTitle = "Output Columns";

        // Every change to the selected columns is copied into Operation.ColumnsOutput by the
        // handler.
        _columnSelectOutput.ViewColumnsSelected.CollectionChanged += OutputColumnsSelected_CollectionChanged;

        _previewSource = new DataPreviewDualModel();
        _previewSource.TableLoading += _previewSource_TableLoading;
        _previewSource.TableLoaded += _previewSource_TableLoaded;

        _timerUpdate.Tick += _timerUpdate_Tick;
        _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
        // The timer starts enabled, so the flag is checked on the first tick without waiting for
        // an operation change.
        _timerUpdate.IsEnabled = true;

        // Goes through the CurrentRuleCode setter, which builds a default row-count shape and
        // broadcasts the code.
        CurrentRuleCode = "split_count";
    }

    protected override void DisposeObject()
    {
        // Stops the timer and detaches each handler the constructor attached before disposing the
        // preview, so no tick or load event reaches a disposed model.
        _timerUpdate.IsEnabled = false;
        _timerUpdate.Tick -= _timerUpdate_Tick;

        _columnSelectOutput.ViewColumnsSelected.CollectionChanged -= OutputColumnsSelected_CollectionChanged;

        _previewSource.TableLoading -= _previewSource_TableLoading;
        _previewSource.TableLoaded -= _previewSource_TableLoaded;
        _previewSource?.Dispose();
        _previewSource = null;

        base.DisposeObject();
    }

    public int PageIndex
    {
        get => (int)_pageIndex;
        // Routes through PageName so both property names are raised; for example 1 becomes
        // PageID.Options.
        set => PageName = (PageID)value;
    }

    private PageID PageName
    {
        get => _pageIndex;
        set
        {
            if (SetAndNotify(ref _pageIndex, value))
            {
                // PageIndex is raised as well, but only when the value actually changed.
                RaisePropertyChanged(nameof(PageIndex));
            }
        }
    }

    public DataPreviewDualModel PreviewSource => _previewSource;
    public TextFileSourceModel FileSourceSource => _fileSourceSourceModel;
    public TextFileOutputModel FileOutput => _fileOutputModel;
    public ColumnSelectMultiControlModel ColumnSelectOutput => _columnSelectOutput;

    public string? CurrentRuleCode
    {
        get => _currentRuleCode;
        set
        {
            // Codes are compared in lower case, so SPLIT_RATIO and split_ratio select the same
            // rule; a null stays null.
            value = value?.ToLower();
            if (SetAndNotify(ref _currentRuleCode, value))
            {
                // The split shape is replaced only on a real change; reassigning the current code
                // keeps the shape being edited.
                ShowTool(_currentRuleCode);

                // The new code is also broadcast through the mediator with an index of -1.
                ApplicationInstance.Current.Mediator
                    .SendOne(
                        this,
                        new MsgShowIndex(_currentRuleCode, -1));
            }
        }
    }

    public IEditSubPanel? CurrentPanel
    {
        get => _activitySubPanel;
        private set
        {
            // Assigning the panel already shown does nothing; otherwise the old panel saves its
            // settings and is disposed before the new one is stored and announced.
            if (!Equals(_activitySubPanel, value))
            {
                if (_activitySubPanel != null)
                {
                    _activitySubPanel.SaveSettings();
                    _activitySubPanel.Dispose();
                    _activitySubPanel = null;
                }

                _activitySubPanel = value;

                RaisePropertyChanged(nameof(CurrentPanel));
            }
        }
    }

    public bool ShowWarningSourceTable
    {
        get
        {
            // Warns when no source path is set or the file is not on disk.
            if (string.IsNullOrEmpty(Operation.FileNameSource))
            {
                return true;
            }

            if (!System.IO.File.Exists(Operation.FileNameSource))
            {
                return true;
            }

            return false;
        }
    }

    public bool ShowWarningOptions
    {
        get
        {
            // With no sub-panel there is nothing to validate, so the options page warns; otherwise
            // the panel's CanExecute decides.
            if (_activitySubPanel == null)
            {
                return true;
            }

            return !_activitySubPanel.CanExecute();
        }
    }

    public bool ShowWarningOutputColumns
    {
        get
        {
            // Warns while no output column is selected.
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

            // Writing the output over the source file is flagged, and the comparison ignores case,
            // so C:\Data\a.csv and c:\data\A.CSV produce a warning.
            if (string.Equals(Operation.FileNameSource, Operation.FileNameOutput, System.StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }
    }

    public RelayCommand CommandBrowseFile
    {
        // Created on first use and reused afterwards.
        get => _relayCmdBrowseFile ??= new RelayCommand(ActionBrowseFile, ActionCanBrowseFile);
    }

    private void ActionBrowseFile(object? objParams)
    {
        // The command parameter picks the file: left opens the source file, out chooses where to
        // save the output.
        switch (objParams.GetParameter(string.Empty))
        {
            case "left":

                MsgShowOpenFile msgLeft = new MsgShowOpenFile()
                {
                    Title = "Source Source File",
                    Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt" +
                                   "|All Files (*.*)|*.*",
                    FileName = Operation.FileNameSource
                };

                // A false result from SendOne, or a dialog that leaves Proceed false, keeps the
                // current file name.
                if (!ApplicationInstance.Current.Mediator.SendOne(this, msgLeft))
                {
                    return;
                }

                if (!msgLeft.Proceed)
                {
                    return;
                }

                // When the operation reports this FileNameSource change, OnOperationChange
                // schedules a source reload.
                Operation.FileNameSource = msgLeft.FileName;
                break;

            case "out":

                MsgShowSaveFile msgOut = new MsgShowSaveFile()
                {
                    Title = "Output File",
                    Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt)|*.csv;*.psv;*.tsv;*.tab;*.txt" +
                                   "|All Files (*.*)|*.*",
                    FileName = Operation.FileNameOutput
                };

                if (!ApplicationInstance.Current.Mediator.SendOne(this, msgOut))
                {
                    return;
                }

                if (!msgOut.Proceed)
                {
                    return;
                }

                // OnOperationChange has no reload case for the output name; it only re-raises the
                // warnings.
                Operation.FileNameOutput = msgOut.FileName;
                break;
        }
    }

    private bool ActionCanBrowseFile(object? objParams)
    {
        switch (objParams.GetParameter(string.Empty))
        {
            case "left":
            case "right":
            case "out":
                return true;
        }

        return false;
    }

    #region Source File

    /// <summary>
    /// Each tick tries to start a load while a change is pending. The mark is cleared only when
    /// StartLoadColumnsSource reports that loading began, so a missing file keeps the mark and the
    /// next tick tries again.
    /// </summary>
    private void _timerUpdate_Tick(object? sender, EventArgs e)
    {
        if (_flagLoadSource.PeekChange() && StartLoadColumnsSource())
        {
            _flagLoadSource.CompleteChange();
        }

        // The timer stops once nothing is pending; OnOperationChange re-enables it.
        if (!_flagLoadSource.ChangePending)
        {
            _timerUpdate.IsEnabled = false;
        }
    }

    private void _previewSource_TableLoading(object? sender, EventArgs e)
    {
    }

    private void _previewSource_TableLoaded(object? sender, EventArgs e)
    {
        // A null table passes null columns to the selector. The new columns also go to the value
        // sub-panel when that is the one shown.
        _columnSelectOutput.SourceColumns = _previewSource.SourceTable?.Columns;
        LoadPanelColumns(_activitySubPanel);
    }

    #endregion Source File

    #region Output Columns

    private void OutputColumnsSelected_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // The whole output list is rebuilt from the current selection on every change, rather than
        // applying only the single edit.
        Operation.ColumnsOutput.Load(_columnSelectOutput.ViewColumnsSelected.Select(col => new ColumnRef(col.Column)));
        base.RaisePropertyChanged(nameof(ShowWarningOutputColumns));
    }

    #endregion Output Columns

    #region Options Panel

    /// <summary>
    /// Sorts each operation change into a source reload, a sub-panel rebuild or neither, then
    /// re-raises the warnings.
    /// </summary>
    protected override void OnOperationChange(OperationChangeEventArgs args)
    {
        bool checkSourcePreview = false;

        switch (args.PropertyName)
        {
            case nameof(OperationDefinition_SplitRow.FileNameSource):
                checkSourcePreview = true;
                break;

            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.ProfilesEnabled):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.AutoDetectEnabled):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.AutoDetectUseProfileOpenClose):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.AutoDetectUseProfileEscape):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.LinesToSkip):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.MaxCellSize):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.FirstRowIsHeader):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.EncodingSpecific):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.Encoding):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.FieldOpen):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.FieldClose):
            case nameof(OperationDefinition_SplitRow.DelimitersSourceSource.FieldSeparate):
                // nameof yields only the last name, so an equally named property on another
                // object, such as the output delimiters, lands here too; only changes on the
                // source delimiter object trigger a reload.
                if (!ReferenceEquals(args.Item, Operation.DelimitersSourceSource))
                {
                    break;
                }
                checkSourcePreview = true;
                break;

                case nameof(Operation.SplitShape):
                // A new split shape gets a matching sub-panel.
                ShowToolView();
                break;
        }

        // Update the source table.
        if (checkSourcePreview)
        {
            // The load itself is left to the timer tick.
            _flagLoadSource.MarkChange();
            _timerUpdate.IsEnabled = true;
        }

        // The warnings are re-raised after any property change or list edit.
        switch (args.Action)
        {
            case OperationChangeAction.Changed:
            case OperationChangeAction.Added:
            case OperationChangeAction.Removed:
                // ShowWarningOutputColumns is not raised here; the selection handler raises it.
                RaisePropertyChanged(nameof(ShowWarningSourceTable));
                RaisePropertyChanged(nameof(ShowWarningOptions));
                RaisePropertyChanged(nameof(ShowWarningOutputTable));
                break;
        }
    }

    private bool StartLoadColumnsSource()
    {
        // Returns false while the file is missing, which keeps the debounce mark pending.
        if (!File.Exists(Operation.FileNameSource))
        {
            return false;
        }

        string? strFolder = Path.GetDirectoryName(Operation.FileNameSource);
        string? strFile = Path.GetFileName(Operation.FileNameSource);

        _previewSource.Source = null;
        // The descriptor is built from the source delimiter settings plus the folder and file name
        // split from the full path.
        _previewSource.Source = DataTools.Engine.Macro.DelimeterHelper.CreateSourceDescriptor(
            _fileSourceSourceModel.Delimeters,
            strFolder,
            strFile,
            _ResolveProfile);
        // Reports whether the preview actually began loading; the tick clears its mark only in
        // that case.
        return _previewSource.IsLoadingData;
    }

    private void ShowTool(string? strPanelType)
    {
        if (string.IsNullOrEmpty(strPanelType))
        {
            return;
        }

        // The current panel saves its settings before the shape it edits is replaced.
        CurrentPanel?.SaveSettings();

        // Each known code installs a fresh default shape: split_count a new row-count shape,
        // split_ratio two buckets One and Two sized 80 and 20, and split_value one empty column
        // value. Any other code leaves the shape as it is.
        switch (strPanelType.ToLower())
        {
            case "split_count":
                Operation.SplitShape = new SplitShape_RowCount();
                break;
            case "split_ratio":
                {
                    SplitShape_RowRatio shape = new SplitShape_RowRatio();
                    shape.Buckets.Add(new RatioBucket() { BucketName ="One", BucketSize = 80 });
                    shape.Buckets.Add(new RatioBucket() { BucketName ="Two", BucketSize = 20 });

                    Operation.SplitShape = shape;
                }
                break;
            case "split_value":
                {
                    SplitShape_ColumnValue shape = new SplitShape_ColumnValue();
                    shape.ColumnValues.Add(new ColumnValue() );

                    Operation.SplitShape = shape;
                }
                break;
        }
    }

    private void ShowToolView()
    {
        if (Operation.SplitShape is null)
        {
            return;
        }

        SubPanel_BaseModel? panelView = null;

        // The mapper picks the sub-panel model for the shape's type; if it returns null, the
        // current panel stays.
        panelView = OperatorViewMapper.CreateSplitOptionViewModel(this, Operation.SplitShape);

        if (panelView != null)
        {
            // Columns are loaded before the panel is shown, so a value panel already has the
            // source columns.
            LoadPanelColumns(panelView);
            CurrentPanel = panelView;
        }
    }

    private void LoadPanelColumns(IEditSubPanel subPanel)
    {
        // Only the value sub-panel takes source columns; other panel types and a null panel match
        // no case and are left alone.
        switch (subPanel)
        { 
            case SubSplitRow_ValueModel value:
                value.SourceColumns = _previewSource.SourceTable?.Columns;
                break;
        }
    }

    #endregion Options Panel
}
