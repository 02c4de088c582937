/*
 * Builds a grouped summary of the document's current data view. The user picks the columns to
 * group by, one column to summarise and a text type, and the calculate command runs a
 * SummaryCalculateAction on the page processor. Its completion is queued onto the UI dispatcher,
 * where only the tracker that is still current is accepted. The result table replaces the previous
 * one, gets a default sort and is bound to the panel's grid. Changing any input clears the old
 * summary rows, and the summary can be copied as text, HTML or Markdown, opened in a table viewer,
 * or turned into a filter on the source data.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;



using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;

using System.Windows;
using System.Windows.Input;

using DataApp.Shared.Engine.ExchangeEdit;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.Windows;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using System.Windows.Threading;

/// <summary>
/// Activity panel that owns the summary table and view it displays and disposes them when a new
/// result arrives or the panel is disposed.
/// </summary>
public class PanelActivitySummaryModel : BasePanelActivityModel
{
    /// <summary>
    /// Columns of the document's data view; both the summarise-column list and the group-by
    /// selector read from this same collection.
    /// </summary>
    private readonly IColumnCollection _sourceColumns;
    private readonly ColumnItemCollection _sourceColumnView;
    private readonly ColumnSelectMultiControlModel _columnSelectMulti = new ColumnSelectMultiControlModel(true);

    /// <summary>
    /// Column whose values are summarised; calculation is disabled while it is null.
    /// </summary>
    private ColumnItem? _columnSummarize;
    private TextType _columnType;

    /// <summary>
    /// Grid model the summary view is bound to; its data source and command handler are set in
    /// ViewOpen and cleared in ViewClose.
    /// </summary>
    private readonly TableViewGridModel _activityGridModel = new TableViewGridModel();
    /// <summary>
    /// Current selection in the summary grid; the Selection setter ignores null, so this is never
    /// null and the copy and filter code can use it without checks.
    /// </summary>
    private CellSelection _cellSelection = new CellSelection();
    private CellRect? _visibleRange;
    /// <summary>
    /// Tracker of the running calculation; assign it only through TaskSummaryCalculate so a
    /// replaced task is cancelled.
    /// </summary>
    private ITracker? _taskSummaryCalculate;

    // Service
    private readonly IDataEditResourceService _sharedResource;

    // Context
    private Table? _tableSummary;
    /// <summary>
    /// View over _tableSummary that the grid shows and that copying, sorting and filtering read; it
    /// is created and disposed together with the table.
    /// </summary>
    private View? _viewSummary;

    // Commands
    private RelayCommand _cmdCopy;
    private RelayCommand _cmdCopyHTML;
    private RelayCommand _cmdCopyMarkdown;
    private RelayCommand _cmdShowFilter;
    private RelayCommand _cmdShowWindow;
    private RelayCommand _cmdCalculate;

    public PanelActivitySummaryModel(IDocumentView gridView) : base(gridView)
    {
        EnvironmentHelper.InDesignMode();

        // Get Services
        _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

        // Create objects
        _sourceColumns = ((IDataPresenter)GridView)?.DocumentView?.DataView.Columns!;
        // The column item list and the selector share _sourceColumns; DisposeObject sets
        // SourceColumns back to null on both.
        _sourceColumnView = new ColumnItemCollection(true) { SourceColumns = _sourceColumns };

        _columnSelectMulti.SourceColumns = _sourceColumns;
        _columnSelectMulti.SelectedTitle = "Columns to Group By";

        // Any change to the group-by selection clears the current summary rows; the handler is
        // removed again in DisposeObject.
        _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;
        // The sync command copies the page's currently selected column IDs into the group-by
        // selector, and is enabled only when the page is an IPageData with available columns.
        _columnSelectMulti.CommandSyncColumns = new RelayCommand((obj) =>
        {
            _columnSelectMulti.UpdateSelection(DocumentPage is IPageData documentPage ? documentPage.ViewCurrent.SelectedColumnsIDs() : null);
        },
        (obj) =>
        {
            return DocumentPage is IPageData documentPage ? documentPage.ViewCurrent.HaveAvailableColumns() : false;
        });

        // Start
        if (_sourceColumnView.Count > 0)
            ColumnSummarize = _sourceColumnView[0];


    }

    /// <summary>
    /// ViewClose runs first, so the grid is unbound and the summary view and table are disposed
    /// before the column sources are detached.
    /// </summary>
    protected override void DisposeObject()
    {
        ViewClose();

        _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
        _columnSelectMulti.SourceColumns = null;
        _sourceColumnView.SourceColumns = null;

        EnvironmentHelper.InDesignMode();
        base.DisposeObject();
    }



    #region Shared

    public override bool ShowClose => true;

    public override string Title { get { return "Data Summary"; } }

    public override ActivityPanelType PanelType { get { return ActivityPanelType.Summary; } }

    public override int MinuminHeight => 260;

    public ColumnSelectMultiControlModel ColumnsSelect => _columnSelectMulti;

    public ColumnItemCollection ColumnsView => _sourceColumnView;

    public ColumnItem? ColumnSummarize
    {
        get => _columnSummarize;
        set
        {
            // When the column really changes, the old summary rows are cleared, because they were
            // computed for the previous column; the table and view themselves stay bound to the
            // grid.
            if (SetAndNotify(ref _columnSummarize, value))
            {
                _tableSummary?.Rows.Clear();
            }
        }
    }

    public TextType ColumnType
    {
        get => _columnType;
        set
        {
            if (SetAndNotify(ref _columnType, value))
            {
                _tableSummary?.Rows.Clear();
            }
        }
    }

    /// <summary>
    /// Supplies the display list of TextType values for choosing ColumnType.
    /// </summary>
    public IEnumerable<ListEntry<TextType>> ColumnTypes => Enum<TextType>.GetDisplayList();

    /// <summary>
    /// Setting this property, including to null, cancels the tracker being replaced;
    /// StopSummaryCalculate depends on that to cancel a running calculation.
    /// </summary>
    public ITracker? TaskSummaryCalculate
    {
        get => _taskSummaryCalculate;
        private set
        {
            if (!object.Equals(_taskSummaryCalculate, value))
            {
                if (_taskSummaryCalculate is not null)
                {
                    _taskSummaryCalculate.Cancel();
                    _taskSummaryCalculate = null;
                }

                _taskSummaryCalculate = value;

                RaisePropertyChanged(nameof(TaskSummaryCalculate));
            }
        }
    }

    public TableViewGridModel GridSummary => _activityGridModel;

    public CellSelection Selection
    {
        get => _cellSelection;
        set
        {
            // Null is ignored, so _cellSelection keeps its previous value.
            if (value == null)
                return;

            SetAndNotify(ref _cellSelection, value);
        }
    }

    public CellRect? VisibleRange
    {
        get => _visibleRange;
        set => SetAndNotify(ref _visibleRange, value);
    }

    /// <summary>
    /// Commands are created lazily on first access and then reused.
    /// </summary>
    public ICommand CommandCopy => _cmdCopy ?? (_cmdCopy = new RelayCommand(ActionCopy, CanCopy));
    public ICommand CommandCopyHTML => _cmdCopyHTML ?? (_cmdCopyHTML = new RelayCommand(ActionCopyHTML, CanCopyHTML));
    public ICommand CommandCopyMarkdown => _cmdCopyMarkdown ?? (_cmdCopyMarkdown = new RelayCommand(ActionCopyMarkdown, CanCopyMarkdown));
    public ICommand CommandShowFilter => _cmdShowFilter ?? (_cmdShowFilter = new RelayCommand(ActionShowFilter, CanShowFilter));
    public ICommand CommandShowWindow => _cmdShowWindow ?? (_cmdShowWindow = new RelayCommand(ActionShowWindow, CanShowWindow));
    public ICommand CommandCalculate => _cmdCalculate ?? (_cmdCalculate = new RelayCommand(ActionCalculate, CanCalculate));

    public override ICommand CommandUpdateAll { get { return null; } }
    /// <summary>
    /// Shares the _cmdCalculate instance with CommandCalculate, so refresh and calculate run the
    /// same action; whichever property is read first creates it.
    /// </summary>
    public override ICommand CommandRefresh => _cmdCalculate ?? (_cmdCalculate = new RelayCommand(ActionCalculate, CanCalculate));



    //
    // Commands
    //

    private void ActionCopy(object objParam)
    {
        if (_viewSummary is null)
            return;

        // A parameter of "all" copies the whole summary view; any other value copies only the
        // selected cells.
        bool copyAll = objParam.GetParameter(string.Empty) == "all";
        ViewCopy(copyAll);
    }

    private bool CanCopy(object objParam)
    {
        if (_viewSummary is null)
            return false;

        // Copying everything needs at least one column and one row, while copying a selection only
        // needs a non-empty selection.
        if (objParam.GetParameter(string.Empty) == "all")
            return _viewSummary.Columns.Count > 0 && _viewSummary.Rows.Count > 0;

        return !_cellSelection.IsEmpty();
    }

    private void ActionCopyHTML(object objParam)
    {
        if (_viewSummary is null)
            return;

        bool copyAll = objParam.GetParameter(string.Empty) == "all";
        ViewCopyHTML(copyAll);
    }

    private bool CanCopyHTML(object objParam)
    {
        if (_viewSummary is null)
            return false;

        if (objParam.GetParameter(string.Empty) == "all")
            return _viewSummary.Columns.Count > 0 && _viewSummary.Rows.Count > 0;

        return !_cellSelection.IsEmpty();
    }

    private void ActionCopyMarkdown(object objParam)
    {
        if (_viewSummary is null)
            return;

        bool copyAll = objParam.GetParameter(string.Empty) == "all";
        ViewCopyMarkdown(copyAll);
    }

    private bool CanCopyMarkdown(object objParam)
    {
        if (_viewSummary is null)
            return false;

        if (objParam.GetParameter(string.Empty) == "all")
            return _viewSummary.Columns.Count > 0 && _viewSummary.Rows.Count > 0;

        return !_cellSelection.IsEmpty();
    }

    private void ActionShowFilter(object objParam)
    {
        if (_viewSummary is null)
            return;

        // Opens the page's filter view on the source document with a filter made from the selected
        // summary rows.
        GridView.DocumentPage.ShowFilterView(DocumentView, ViewMakeFilter());
    }

    private bool CanShowFilter(object objParam)
    {
        if (_viewSummary is null)
            return false;

        // Filters need group-by columns, since ViewMakeFilter pairs each one with the summary
        // column at the same index.
        if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
            return false;

        // Whole-column selections are refused; the filter is built from the cell values of the
        // selected rows.
        return !_cellSelection.IsEmpty() && !_cellSelection.IsColumns();
    }

    private void ActionShowWindow(object objParam)
    {
        // The viewer gets the result of Clone on the summary table rather than _tableSummary
        // itself, and saving from it goes through the page's Document_SaveViewAs.
        DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Params.TableViewerParams parameters = new DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Params.TableViewerParams
        {
            TableName = "View Summary Table",
            DataSource = _tableSummary.Clone(),
            Configuration = new ConfigurationCSV(),
            GesturesPath = DataApp.Shared.Engine.Constant.FilePath.Gestures_GetPath(AppEnvironment),
            SaveFunction = new Func<IReportSource, bool>(DocumentPage.Document_SaveViewAs),
        };

        // Shows the table viewer inline in the document container and passes the parameters built
        // above.
        ViewManager.ShowViewInline(DocumentContainer as BaseViewModel,
            (DataApp.Shared.WPFGUI.ViewWindow.TableViewer.WindowTableViewerModel re) =>
            {
                re.Parameters = parameters;
            });
    }

    private bool CanShowWindow(object objParam)
    {
        // Enabled only when a summary table with at least one column and one row exists, the
        // document has a data view, and a column to summarise is chosen.
        if (_tableSummary is null)
            return false;

        if (DocumentView?.DataView is null)
            return false;

        if (_columnSummarize is null)
            return false;

        return _tableSummary.Columns.Count > 0 && _tableSummary.Rows.Count > 0;
    }

    //
    // Commands
    //

    private void ActionCalculate(object objParam)
    {
        // Cancels any running calculation before starting a new one, so only one tracker is ever
        // current.
        StopSummaryCalculate();
        StartSummaryCalculate();
    }

    private bool CanCalculate(object objParam)
    {
        if (DocumentView?.DataView is null)
            return false;

        if (_columnSummarize is null)
            return false;

        // Calculating needs a summarised column and a source view with at least one column and one
        // row.
        return DocumentView.DataView.Columns.Count > 0 && DocumentView.DataView.Rows.Count > 0;
    }


    public override void SaveState()
    {

    }

    public override void LoadState()
    {

    }

    private void ViewColumnsSelected_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        _tableSummary?.Rows.Clear();
    }

    /// <summary>
    /// While an async action runs, updates to both column lists are held; they are released on
    /// completion, before the base class handles the event.
    /// </summary>
    protected override void OnAsyncAction(ExecutionType execution)
    {
        switch (execution)
        {
            case ExecutionType.AsyncStart:
                _sourceColumnView.UpdatesHold();
                _columnSelectMulti.UpdatesHold();
                break;
            case ExecutionType.AsyncComplete:
                _sourceColumnView.UpdatesRelease();
                _columnSelectMulti.UpdatesRelease();
                break;
        }
        base.OnAsyncAction(execution);
    }

    private void StopSummaryCalculate()
    {
        TaskSummaryCalculate = null;
    }

    private void StartSummaryCalculate()
    {
        TaskSummaryCalculate = null;

        // ToArray takes a snapshot of the group-by columns when the task starts, so selection
        // changes during the run do not affect it.
        var parameters = new SummaryCalculateParams
        {
            Source = DocumentView.DataView,
            ColumnsChangeOf = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray(),
            ColumnSumarise = _columnSummarize.Column,
            TypeSummarise = _columnType,
            Region = DocumentPage?.DataDocument?.DocumentRegion,
        };

        // Start returns the tracker that becomes current; if there is no DocumentPage the result
        // is null and nothing runs.
        TaskSummaryCalculate = DocumentPage?.Processor.Start<SummaryCalculateAction, SummaryCalculateParams, SummaryCalculateResult>(parameters,
                AsyncSummaryCalculateComplete);
    }

    private void AsyncSummaryCalculateComplete(ITracker<SummaryCalculateResult> tracker)
    {
        // The callback may not run on the UI thread, so it is queued to the application dispatcher
        // with BeginInvoke.
        Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<SummaryCalculateResult>>(SyncSummaryCalculateComplete), tracker);
    }

    private void SyncSummaryCalculateComplete(ITracker<SummaryCalculateResult> tracker)
    {
        // A tracker that has since been replaced or cancelled no longer matches
        // _taskSummaryCalculate, so its result is dropped.
        if (_taskSummaryCalculate != tracker)
            return;

        // The tracker equals the current one here, so the setter calls Cancel on the finished
        // tracker before clearing it.
        TaskSummaryCalculate = null;

        var result = tracker.Result;
        ViewOpen(result.Result);
        AppEnvironment.StartMemoryCleanup();
    }

    private void ViewOpen(Table summaryTable)
    {
        // The previous view and table are disposed before the new result is stored.
        ViewClose();

        _tableSummary = summaryTable;
        // A null result table gives a null view, and the grid is then bound to null.
        _viewSummary = _tableSummary?.CreateSimpleView();

        ViewApplyDefaultSort();

        _activityGridModel.DataSource = _viewSummary;
        // The handler turns a double-click on a summary row into a filter on the source data.
        _activityGridModel.CommandHandler = GridCommandHandler;
        _activityGridModel.AutoSizeColumns(true);
    }

    private void ViewApplyDefaultSort()
    {
        if (_viewSummary is null)
            return;

        // The document's region is set on the rows before the sort is applied.
        _viewSummary.Rows.SortRegion = DocumentPage?.DataDocument?.DocumentRegion;

        // Sorts by the leading summary columns: as many as there are group-by columns, or 2 when
        // none are selected, capped at the summary's column count. For example, with 3 group
        // columns and 5 summary columns, the loop runs i = 2, 1, 0 and adds columns 2, 1 and 0 to
        // RowSort.Empty in that order; with none selected and a 1-column summary, only column 0 is
        // added.
        var columnsCount = _columnSelectMulti.ViewColumnsSelected.Count;
        if (columnsCount == 0)
            columnsCount = 2;

        var rtn = RowSort.Empty;
        for (int i = Math.Min(columnsCount, _viewSummary.Columns.Count)-1; i >=0; i--)
        {
            rtn += _viewSummary.Columns[i];
        }

        _viewSummary.Rows.Sort = rtn;
    }

    private void ViewClose()
    {
        // The grid is unbound before the view and table are disposed, so it never holds a disposed
        // source.
        _activityGridModel.CommandHandler = null;
        _activityGridModel.DataSource = null;

        if (_viewSummary is not null)
        {
            _viewSummary.Dispose();
            _viewSummary = null;
        }

        if (_tableSummary is not null)
        {
            _tableSummary.Dispose();
            _tableSummary = null;
        }
    }

    private void ViewCopy(bool copyAll)
    {
        // Gets the clipboard settings
        IConfiguration clipConfig = GetClipboardConfig();

        // Make copy data
        string? copyData;
        // One data object carries a serialised cell block for pasting inside the application, plus
        // plain text and CSV for other programs.
        IDataObject dataObject = new System.Windows.DataObject();

        CellBlock cellBlock = new CellBlock();
        CellIteratorSource cellIterate;

        if (copyAll == true)
        {
            // Without a selection-bounds argument the iterator covers the whole view; otherwise it
            // covers only the selected bounds.
            cellIterate = new CellIteratorSource(_viewSummary!);
        }
        else
        {
            cellIterate = new CellIteratorSource(_viewSummary!, _cellSelection.Bounds);
        }

        // Get filtered data view
        cellBlock.Capture(_viewSummary!, cellIterate);

        // Get the cell block
        cellBlock.UpdateShape(_cellSelection.Shape);
        // The block is serialised and stored under the custom "TextStoreEditable.CellBlock"
        // format.
        string copyDataBlock = ClipboardManager.SaveCellBlock(cellBlock);
        dataObject.SetData("TextStoreEditable.CellBlock", copyDataBlock);

        // Make a string copy of the cell block for external copy
        if (cellBlock.CellCount == 1)
            copyData = cellBlock.GetValue(0, 0);
        else
            copyData = cellBlock.ToText(clipConfig);

        // A single cell is copied as its raw value, and larger blocks as text laid out by the
        // default clipboard profile; when the text is empty, only the cell-block format is put on
        // the clipboard.
        if (string.IsNullOrEmpty(copyData) == false)
        {
            // The same text is offered as both Unicode text and CSV.
            dataObject.SetData(DataFormats.UnicodeText, copyData, true);
            dataObject.SetData(DataFormats.CommaSeparatedValue, copyData, true);
        }

        // Set to the clipboard
        ClipboardHelper.SetDataObjectSafe(dataObject, true);
    }

    private void ViewCopyHTML(bool copyAll)
    {
        // Get Filtered DataView
        string? copyData;

        if (copyAll == true)
        {
            // Copying everything compiles the whole summary view; otherwise a view of just the
            // selected cells is compiled.
            copyData = _viewSummary.CompileHTMLData(new ConfigurationHTML());
        }
        else
        {
            var selectionView = _cellSelection.CreateSelectionView(_viewSummary!);
            copyData = selectionView.CompileHTMLData(new ConfigurationHTML());
        }


        // Make copy data
        IDataObject dataObject = new System.Windows.DataObject();

        // Make a string copy of the cell block for external copy
        if (string.IsNullOrEmpty(copyData) == false)
        {
            dataObject.SetData(DataFormats.UnicodeText, copyData, true);
            // The HTML markup is placed as plain text and also handed to the HTML clipboard
            // helper.
            Functions.CopyHtmlToDataObject(dataObject, copyData);
        }

        // Set to the clipboard
        ClipboardHelper.SetDataObjectSafe(dataObject, true);
    }

    private void ViewCopyMarkdown(bool copyAll)
    {
        // Get Filtered DataView
        string? copyData;

        if (copyAll == true)
        {
            // Mirrors the HTML path: the whole view or the selection view is compiled, here with
            // the Markdown configuration.
            copyData = _viewSummary.CompileMarkdownData(new ConfigurationMarkdown());
        }
        else
        {
            var selectionView = _cellSelection.CreateSelectionView(_viewSummary!);
            copyData = selectionView.CompileMarkdownData(new ConfigurationMarkdown());
        }

        // Make a string copy of the cell block for external copy
        IDataObject dataObject = new System.Windows.DataObject();
        if (string.IsNullOrEmpty(copyData) == false)
        {
            dataObject.SetData(DataFormats.UnicodeText, copyData, true);
            // The Markdown text goes, encoded as preformatted text, through the HTML clipboard
            // helper as well as being set as Unicode text.
            Functions.CopyHtmlToDataObject(dataObject, "<pre>" + System.Net.WebUtility.HtmlEncode(copyData) + "</pre>");
        }

        // Set to the clipboard
        ClipboardHelper.SetDataObjectSafe(dataObject, true);
    }




    /// <summary>
    /// Returns true only for a double-click outside the column header, and only when a summary
    /// exists and group-by columns are selected; every other action is left to the grid.
    /// </summary>
    private bool GridCommandHandler(CommandAction commandAction, Cell address)
    {
        if (_viewSummary is null)
            return false;

        if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
            return false;

        if (commandAction.HasFlag(CommandAction.MouseDoubleClick) && !address.IsColumnHead)
        {
            // The filter is built at once from the current selection, while opening the filter
            // view is queued on the dispatcher instead of running inside the grid's handler.
            var filter = ViewMakeFilter();
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                GridView.DocumentPage.ShowFilterView(DocumentView, filter);
            }));

            return true;
        }

        return false;
    }

    /// <summary>
    /// For each row in the selection bounds and each group-by column i, adds a "starts with" text
    /// comparison on source column i, using that row's value from summary column i. For example,
    /// grouping by two columns with two rows selected adds four comparisons to the root.
    /// </summary>
    private DataEdit.Engine.FilterFrame.Filters.Filter_Root ViewMakeFilter()
    {
        var filterRoot = new DataEdit.Engine.FilterFrame.Filters.Filter_Root();
        var cellIterate = new CellIteratorSource(_viewSummary!, _cellSelection.Bounds);

        int columns = _columnSelectMulti.ViewColumnsSelected.Count;
        foreach (var row in cellIterate.Rows())
        {
            for (int i = 0; i < columns; i++)
            {
                var columSource = _columnSelectMulti.ViewColumnsSelected[i].Column;
                var columTarget = _viewSummary.Columns[i];
                var newCompare = new DataEdit.Engine.FilterFrame.Filters.Filter_Text_Compare(columSource)
                {
                    Match = DataEdit.Engine.FilterFrame.Constant.ElementMatchText.Does,
                    Comparison = DataEdit.Engine.FilterFrame.Constant.ComparisonText.Start_With,
                    CompareValue = row[columTarget],
                };
                filterRoot.Filters.Add(newCompare);
            }
        }

        return filterRoot;
    }



    private IConfiguration GetClipboardConfig()
    {
        // Uses the default clipboard profile from the shared data profiles for the text layout of
        // copied blocks.
        var selectedProfile = _sharedResource.DataProfiles.FindClipboardDefault();
        return selectedProfile.ToConfiguration(true);
    }
    #endregion
}
