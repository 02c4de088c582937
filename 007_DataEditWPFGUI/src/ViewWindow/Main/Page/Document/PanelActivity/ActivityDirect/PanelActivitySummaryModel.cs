/*
 * Drives the Data Summary activity panel. The user picks group-by columns in a multi-column
 * selector, a column to summarize and a summary type. The Calculate or Refresh command then runs a
 * SummaryCalculateAction on the document page's processor, away from the UI thread. The completion
 * callback is marshalled to the dispatcher and ignored unless it belongs to the current tracker.
 * The resulting table is wrapped in a simple view, sorted on its leading columns and bound to the
 * summary grid model. Changing the summarize column, the type or the group-by columns clears the
 * current summary rows. The grid can copy as text or HTML, open the table in a viewer window, or
 * turn selected summary rows into an equality filter on the source document. The summary table and
 * its view belong to this model and are disposed whenever a new result arrives or the model is
 * disposed.
 */
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Params;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.ApplicationCore.WPF.Windows;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    /// <summary>
    /// Provide ViewModel for PanelActivitySummary
    /// </summary>
    public class PanelActivitySummaryModel : BasePanelActivityModel
    {
        /// <summary>
        /// These are the columns of the document's data view, and they feed both the
        /// summarize-column list and the group-by selector. The value is null when there is no grid
        /// view, document view or data view.
        /// </summary>
        private readonly IColumnCollection _sourceColumns;
        private readonly ColumnItemCollection _sourceColumnView;
        /// <summary>
        /// This is the group-by selector. ViewMakeFilter pairs the i-th selected column with the
        /// i-th summary column, so the summary table is expected to start with the group-by columns
        /// in selection order.
        /// </summary>
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new ColumnSelectMultiControlModel(true);
        private ColumnItem _columnSummarize;
        private TextType _columnType;
        private CellRect _visibleRange;
        /// <summary>
        /// Tracker of the running calculation. Replacing it through the TaskSummaryCalculate setter
        /// cancels the previous one.
        /// </summary>
        private ITracker _taskSummaryCalculate;
        private readonly IDataEditResourceService _sharedResource;

        private readonly TableViewGridModel _activityGridModel = new TableViewGridModel();
        /// <summary>
        /// This is never null, because the Selection setter ignores null, so the copy and filter
        /// code reads it without checks.
        /// </summary>
        private CellSelection _cellSelection = new CellSelection();

        /// <summary>
        /// The result table and the view built over it are disposed together in ViewClose. Both
        /// stay null until the first calculation completes.
        /// </summary>
        private Table _tableSummary;
        private View _viewSummary;

        /// <summary>
        /// Construction
        /// </summary>
        public PanelActivitySummaryModel(ZoneBase zoneParent, IDocumentView gridView)
            : base(zoneParent, gridView)
        {
            BaseCoreViewModel.InDesignMode();

            // Resource Service
            _sharedResource = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();

            _sourceColumns = GridView?.DocumentView?.DataView.Columns;
            _sourceColumnView = new ColumnItemCollection(true);
            _sourceColumnView.SourceColumns = _sourceColumns;

            _columnSelectMulti.SourceColumns = _sourceColumns;
            _columnSelectMulti.SelectedTitle = "Columns to Group By";
            // Any change to the group-by collection clears the current summary rows. The handler
            // is removed again in DisposeObject.
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;

            // Sync copies the columns selected in the document's active view into the group-by
            // selection. It is enabled only when that view reports available columns, and is
            // disabled when there is no document page.
            _columnSelectMulti.CommandSyncColumns = new RelayCommand
            (
                obj => _columnSelectMulti.UpdateSelection(DocumentPage?.ViewCurrent.SelectedColumnsIDs()),
                obj => DocumentPage?.ViewCurrent.HaveAvailableColumns() ?? false
            );

            // The summarize column defaults to the first column. Without a summarize column
            // CanCalculate stays false.
            if (_sourceColumnView.Count > 0)
                ColumnSummarize = _sourceColumnView[0];
        }
        /// <summary>
        /// Commit to full unload
        /// </summary>
        protected override void DisposeObject() // Implements IDisposable
        {
            // ViewClose unbinds the grid and disposes the summary view and table before the
            // selector and column view are detached from the shared source columns.
            ViewClose();

            // Detaching the handler and clearing SourceColumns means the data view's columns no
            // longer feed these collections after disposal.
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;

            _sourceColumnView.SourceColumns = null;

            BaseCoreViewModel.InDesignMode();

            base.DisposeObject();
        }

        /// <summary>
        /// Panel close available
        /// </summary>
        public override bool ShowClose => true;
        /// <summary>
        /// Panel Title
        /// </summary>
        public override string Title => "Data Summary";
        /// <summary>
        /// Panel Type
        /// </summary>
        public override ActivityPanelType PanelType => ActivityPanelType.Summary;
        /// <summary>
        /// What is the panels minimum space required to display
        /// </summary>
        public override int MinuminHeight => 260;

        /// <summary>
        /// Multi Column Selection Source
        /// </summary>
        public ColumnSelectMultiControlModel ColumnsSelect => _columnSelectMulti;

        /// <summary>
        /// View Model For Columns
        /// </summary>
        public ColumnItemCollection ColumnsView => _sourceColumnView;
        /// <summary>
        /// Column To Summarize
        /// </summary>
        public ColumnItem ColumnSummarize
        {
            get => _columnSummarize;
            set
            {
                // Only the rows are cleared; the table and view stay bound. The grid then shows an
                // empty result, and copy-all and show-window stay disabled until the next
                // calculation. Nothing is cleared unless SetAndNotify reports a change.
                if (SetAndNotify(ref _columnSummarize, value))
                {
                    // Clear Summary Table on new selection
                    _tableSummary?.Rows.Clear();
                }
            }
        }
        /// <summary>
        /// Type Of Summary
        /// </summary>
        public TextType ColumnType
        {
            get => _columnType;
            set
            {
                // The same rule applies as for ColumnSummarize: a changed summary type empties the
                // existing result rows.
                if (SetAndNotify(ref _columnType, value))
                {
                    // Clear Summary Table on new selection
                    _tableSummary?.Rows.Clear();
                }
            }
        }
        /// <summary>
        /// Gets a list of Column Collection type values and there display text
        /// </summary>
        public IEnumerable<ListEntry<TextType>> ColumnTypes => Enum<TextType>.GetDisplayList();

        /// <summary>
        /// Current Summary Calculation Task
        /// </summary>
        public ITracker TaskSummaryCalculate
        {
            get => _taskSummaryCalculate;
            private set
            {
                // Assigning a different tracker, or null, first calls Cancel on the current one.
                // StopSummaryCalculate, a restarted calculation and the completion handler all go
                // through here, so no old run is left without being cancelled.
                if (!Equals(_taskSummaryCalculate, value))
                {
                    if (_taskSummaryCalculate != null)
                    {
                        _taskSummaryCalculate.Cancel();
                        _taskSummaryCalculate = null;
                    }

                    _taskSummaryCalculate = value;

                    RaisePropertyChanged(nameof(TaskSummaryCalculate));
                }
            }
        }

        /// <summary>
        /// Gets the Grid Model For Summary
        /// </summary>
        public TableViewGridModel GridSummary => _activityGridModel;
        /// <summary>
        /// Gets / Sets the current cell selection in the GridSummary view
        /// </summary>
        public CellSelection Selection
        {
            get => _cellSelection;
            set
            {
                // A null selection is ignored, which keeps _cellSelection non-null for CanCopy,
                // ViewCopy and ViewMakeFilter.
                if (value == null)
                    return;

                SetAndNotify(ref _cellSelection, value);
            }
        }
        /// <summary>
        /// Gets / Sets the current visible range the grid is providing.
        /// </summary>
        public CellRect VisibleRange
        {
            get => _visibleRange;
            set
            {
                SetAndNotify(ref _visibleRange, value);
            }
        }

        /// <summary>
        /// Input Command - Copy Selected
        /// </summary>
        public ICommand CommandCopy => _cmdCopy ?? (_cmdCopy = new RelayCommand(ActionCopy, CanCopy));
        private RelayCommand _cmdCopy;

        /// <summary>
        /// Input Command - Copy Selected as HTML
        /// </summary>
        public ICommand CommandCopyHTML => _cmdCopyHTML ?? (_cmdCopyHTML = new RelayCommand(ActionCopyHTML, CanCopyHTML));
        private RelayCommand _cmdCopyHTML;

        /// <summary>
        /// Input Command - Show Filter
        /// </summary>
        public ICommand CommandShowFilter => _cmdShowFilter ?? (_cmdShowFilter = new RelayCommand(ActionShowFilter, CanShowFilter));
        private RelayCommand _cmdShowFilter;

        /// <summary>
        /// Input Command - Show Window
        /// </summary>
        public ICommand CommandShowWindow => _cmdShowWindow ?? (_cmdShowWindow = new RelayCommand(ActionShowWindow, CanShowWindow));
        private RelayCommand _cmdShowWindow;

        /// <summary>
        /// Input Command - Calculate
        /// </summary>
        public ICommand CommandCalculate => _cmdCalculate ?? (_cmdCalculate = new RelayCommand(ActionCalculate, CanCalculate));
        /// <summary>
        /// This field is shared with CommandRefresh, so whichever property is read first creates
        /// the one instance and both return the same command.
        /// </summary>
        private RelayCommand _cmdCalculate;

        /// <summary>
        /// Synchronise Command - With source data
        /// </summary>
        /// <remarks>This command is not supported for this implementation</remarks>
        public override ICommand CommandUpdateAll => null;

        /// <summary>
        /// Refresh Command - Recalculates the summary
        /// </summary>
        public override ICommand CommandRefresh => _cmdCalculate ?? (_cmdCalculate = new RelayCommand(ActionCalculate, CanCalculate));

        /// <summary>
        /// The parameter "all" copies the whole summary view. Any other or missing parameter copies
        /// only the cells inside the current selection bounds.
        /// </summary>
        private void ActionCopy(object objParam)
        {
            if (_viewSummary == null)
                return;

            string para = objParam.GetParameter(string.Empty);
            bool copyAll = para == "all";

            ViewCopy(copyAll);
        }
        private bool CanCopy(object objParam)
        {
            if (_viewSummary == null)
                return false;

            string para = objParam.GetParameter(string.Empty);
            bool copyAll = para == "all";

            // Copy-all needs at least one column and one row. A selection copy needs a non-empty
            // selection.
            return copyAll ? _viewSummary.Columns.Count > 0 && _viewSummary.Rows.Count > 0
                           : !_cellSelection.IsEmpty();
        }


        /// <summary>
        /// This follows the same "all" parameter rule as ActionCopy, but produces HTML through
        /// ViewCopyHTML.
        /// </summary>
        private void ActionCopyHTML(object objParam)
        {
            if (_viewSummary == null)
                return;

            string para = objParam.GetParameter(string.Empty);
            bool copyAll = para == "all";

            ViewCopyHTML(copyAll);
        }
        private bool CanCopyHTML(object objParam)
        {
            if (_viewSummary == null)
                return false;

            string para = objParam.GetParameter(string.Empty);
            bool copyAll = para == "all";

            return copyAll ? _viewSummary.Columns.Count > 0 && _viewSummary.Rows.Count > 0
                           : !_cellSelection.IsEmpty();
        }

        /// <summary>
        /// Builds an equality filter from the selected summary rows and opens the document page's
        /// filter view for the source document.
        /// </summary>
        private void ActionShowFilter(object objParam)
        {
            if (_viewSummary == null)
                return;

            GridView.DocumentPage.ShowFilterView(DocumentView, ViewMakeFilter());
        }
        private bool CanShowFilter(object objParam)
        {
            if (_viewSummary == null)
                return false;

            // With no group-by columns, ViewMakeFilter would add no conditions, so the command is
            // disabled.
            if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
                return false;

            // The selection must be non-empty and must not be a selection of whole columns.
            return !_cellSelection.IsEmpty() && !_cellSelection.IsColumns();
        }

        /// <summary>
        /// Event to display dock-able window for table data
        /// </summary>
        /// <param name="objParam"></param>
        private void ActionShowWindow(object objParam)
        {
            // The viewer receives _tableSummary.Clone() rather than the table itself, which
            // ViewOpen and ViewClose dispose. Saving from the viewer goes through the document
            // page's Document_SaveViewAs.
            TableViewerParams parameters = new TableViewerParams
            {
                // Window Title Suffix
                TableName = "View Summary Table",

                // Save Paramters
                DataSource = _tableSummary.Clone(),
                Configuration = new ConfigurationCSV(),
                GesturesPath = FilePath.Gestures_GetPath(AppEnvironment),
                SaveFunction = DocumentPage.Document_SaveViewAs
            };

            // The window model gets the parameters built above through the callback. The document
            // container, cast to BaseViewModel, is passed as the host.
            ViewManager.ShowViewInline<WindowTableViewerModel>(DocumentContainer as BaseViewModel, (re) => re.Parameters = parameters);
        }
        /// <summary>
        /// Enabled only with a non-empty summary table, a data view and a summarize column. After a
        /// selection change clears the rows, it stays disabled until the next calculation.
        /// </summary>
        private bool CanShowWindow(object objParam)
        {
            if (_tableSummary == null)
                return false;

            if (DocumentView?.DataView == null)
                return false;

            if (_columnSummarize == null)
                return false;

            return _tableSummary.Columns.Count > 0 && _tableSummary.Rows.Count > 0;
        }

        /// <summary>
        /// Stopping and then starting cancels any run in progress before a new one begins.
        /// StartSummaryCalculate also nulls the tracker, so the order does not leave two runs
        /// alive.
        /// </summary>
        private void ActionCalculate(object objParam)
        {
            StopSummaryCalculate();
            StartSummaryCalculate();
        }

        /// <summary>
        /// Needs a data view with at least one column and one row, plus a chosen summarize column.
        /// Group-by columns are optional here.
        /// </summary>
        private bool CanCalculate(object objParam)
        {
            if (DocumentView?.DataView == null)
                return false;

            if (_columnSummarize == null)
                return false;

            return DocumentView.DataView.Columns.Count > 0 && DocumentView.DataView.Rows.Count > 0;
        }

        /// <summary>
        /// Save state to file
        /// </summary>
        public override void SaveState()
        {
            // Not Used
        }
        /// <summary>
        /// Load state from file
        /// </summary>
        public override void LoadState()
        {
            // Not Used
        }

        private void ViewColumnsSelected_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Clear Summary Table on new selection
            _tableSummary?.Rows.Clear();
        }
        /// <summary>
        /// Method to handle different Async Action types
        /// </summary>
        /// <param name="execution">Type of action being processed</param>
        protected override void OnAsyncAction(ExecutionType execution)
        {
            // On AsyncStart both column collections hold their updates, and on AsyncComplete they
            // release them, so each hold is paired with a release. Other execution types go
            // straight to the base notification.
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

            // Send change notification
            base.OnAsyncAction(execution);
        }
        private void StopSummaryCalculate()
        {
            TaskSummaryCalculate = null;
        }
        /// <summary>
        /// Builds the input from the current state. The group-by columns are copied into an array,
        /// so later changes to the selector do not change this run's list. The method relies on
        /// CanCalculate having checked the data view and the summarize column, both dereferenced
        /// here. If there is no document page, Start is not called and the tracker stays null.
        /// </summary>
        private void StartSummaryCalculate()
        {
            TaskSummaryCalculate = null;

            SummaryCalculateParams param = new SummaryCalculateParams
            {
                Source = DocumentView.DataView,
                ColumnsChangeOf = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray(),
                ColumnSumarise = _columnSummarize.Column,
                TypeSummarise = _columnType,
                Region = DocumentPage?.DataDocument?.DocumentRegion
            };

            // Run out of UI thread
            TaskSummaryCalculate = DocumentPage?.Processor.Start
                                  <SummaryCalculateAction, SummaryCalculateParams, SummaryCalculateResult>
                                  (param, AsyncSummaryCalculateComplete);
        }

        /// <summary>
        /// This runs on the processor's side. BeginInvoke queues the UI work on the application
        /// dispatcher and returns without waiting.
        /// </summary>
        private void AsyncSummaryCalculateComplete(ITracker<SummaryCalculateResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<SummaryCalculateResult>>(SyncSummaryCalculateComplete), tracker);
        }
        private void SyncSummaryCalculateComplete(ITracker<SummaryCalculateResult> tracker)
        {
            // A result from a tracker that has since been replaced or cancelled is dropped, so
            // only the latest run updates the grid.
            if (_taskSummaryCalculate != tracker)
                return;

            // Clearing the tracker goes through the setter, which calls Cancel on this finished
            // tracker before dropping it.
            TaskSummaryCalculate = null;

            SummaryCalculateResult result = tracker.Result;

            // ViewOpen disposes the previous table and view before taking ownership of the new
            // result table.
            ViewOpen(result.Result);

            AppEnvironment.StartMemoryCleanup();
        }

        /// <summary>
        /// With a null result table, the view and the grid's data source both become null.
        /// </summary>
        private void ViewOpen(Table summaryTable)
        {
            ViewClose();

            _tableSummary = summaryTable;
            _viewSummary = _tableSummary?.CreateSimpleView();

            ViewApplyDefaultSort();

            // The grid is bound only after the default sort has been set. The command handler
            // enables double-click filtering on summary rows.
            _activityGridModel.DataSource = _viewSummary;
            _activityGridModel.CommandHandler = GridCommandHandler;
            _activityGridModel.AutoSizeColumns(true);
        }

        /// <summary>
        /// Sorts on the first N view columns. N is the number of group-by columns, or 2 when none
        /// are selected, capped at the view's column count. With no group-by columns and a
        /// one-column view, N = min(2, 1) = 1, so only column 0 is used. With three group-by
        /// columns and five view columns, columns 2, 1 and 0 are added in that order.
        /// </summary>
        private void ViewApplyDefaultSort()
        {
            if (_viewSummary == null)
                return;

            // The sort region is the same document region that StartSummaryCalculate passes to the
            // calculation.
            _viewSummary.Rows.SortRegion = DocumentPage?.DataDocument?.DocumentRegion;

            RowSort sort = RowSort.Empty;
            int applyColumn = (_columnSelectMulti.ViewColumnsSelected.Count == 0) ? 2 : _columnSelectMulti.ViewColumnsSelected.Count;

            int length = applyColumn;
            length = Math.Min(length, _viewSummary.Columns.Count);

            for (int index = length - 1; index >= 0; index--)
            {
                Column column = _viewSummary.Columns[index];
                sort += column;
            }

            _viewSummary.Rows.Sort = sort;
        }

        /// <summary>
        /// The grid is unbound before disposal, so it never points at a disposed view. The view is
        /// disposed before the table it was created from. Each field is null-checked and then
        /// nulled, so the method can be called repeatedly.
        /// </summary>
        private void ViewClose()
        {
            _activityGridModel.CommandHandler = null;
            _activityGridModel.DataSource = null;

            if (_viewSummary != null)
            {
                _viewSummary.Dispose();
                _viewSummary = null;
            }

            if (_tableSummary != null)
            {
                _tableSummary.Dispose();
                _tableSummary = null;
            }
        }
        /// <summary>
        /// Puts the cell block on the clipboard serialised by ClipboardManager under the
        /// "TextStoreEditable.CellBlock" format. It also adds Unicode text and CSV when the text is
        /// non-empty.
        /// </summary>
        private void ViewCopy(bool copyAll)
        {
            IConfiguration configuration = GetClipboardConfig();

            CellBlock block = new CellBlock();

            CellIteratorSource iterator;

            if (copyAll)
                iterator = new CellIteratorSource(_viewSummary);
            else
                iterator = new CellIteratorSource(_viewSummary, _cellSelection.Bounds);

            block.Capture(_viewSummary, iterator);
            block.UpdateShape(_cellSelection.Shape);

            string dragAndDrop = ClipboardManager.SaveCellBlock(block);
            string textData;

            // A single cell is copied as its raw value. Larger blocks are formatted by ToText with
            // the default clipboard profile.
            if (block.CellCount == 1)
                textData = block.GetValue(0, 0);
            else
                textData = block.ToText(configuration);

            IDataObject dataObject = new DataObject();
            dataObject.SetData("TextStoreEditable.CellBlock", dragAndDrop);

            if (!string.IsNullOrEmpty(textData))
            {
                dataObject.SetData(DataFormats.UnicodeText, textData, true);
                dataObject.SetData(DataFormats.CommaSeparatedValue, textData, true);
            }

            ClipboardHelper.SetDataObjectSafe(dataObject, true);
        }

        /// <summary>
        /// For a partial copy, a view over the selection is built first. Non-empty HTML is set as
        /// Unicode text and handed to Functions.CopyHtmlToDataObject. An empty result still puts an
        /// empty data object on the clipboard.
        /// </summary>
        private void ViewCopyHTML(bool copyAll)
        {
            string htmlData;

            if (copyAll)
            {
                htmlData = _viewSummary.CompileHTMLData(new ConfigurationHTML());
            }
            else
            {
                htmlData = _cellSelection.CreateSelectionView(_viewSummary).CompileHTMLData(new ConfigurationHTML());
            }

             IDataObject dataObject = new DataObject();

            if (!string.IsNullOrEmpty(htmlData))
            {
                dataObject.SetData(DataFormats.UnicodeText, htmlData, true);
                Functions.CopyHtmlToDataObject(dataObject, htmlData);
            }

            ClipboardHelper.SetDataObjectSafe(dataObject, true);
        }

        /// <summary>
        /// The return value tells the grid whether the action was handled. It is true only for a
        /// double-click on a non-header cell while a summary view and at least one group-by column
        /// exist.
        /// </summary>
        private bool GridCommandHandler(CommandAction commandAction, Cell address)
        {
            if (_viewSummary == null)
                return false;

            if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
                return false;

            if (commandAction.HasFlag(CommandAction.MouseDoubleClick))
            {
                if (!address.IsColumnHead)
                {
                    // Execute on UI thread for safety
                    Filter_Root filterRoot = ViewMakeFilter();

                    // The filter is built right away from the current selection. Opening the
                    // filter view is queued on the dispatcher, so this handler returns before the
                    // view opens.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate ()
                    {
                        GridView.DocumentPage.ShowFilterView(DocumentView, filterRoot);
                    });

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For every row within the selection bounds and every group-by position i, adds an IsEqual
        /// text comparison. The comparison is on the i-th selected source column against that row's
        /// value in summary column i. For example, two group-by columns and two selected rows give
        /// four conditions, two from each row. How they combine is left to Filter_Root.
        /// </summary>
        private Filter_Root ViewMakeFilter()
        {
            Filter_Root filterRoot = new Filter_Root();

            CellIteratorSource col;
            col = new CellIteratorSource(_viewSummary, _cellSelection.Bounds);

            int groupCount = _columnSelectMulti.ViewColumnsSelected.Count;

            foreach (Row row in col.Rows())
            {
                for (int index = 0; index < groupCount; index++)
                {
                    Column srcColumn = _columnSelectMulti.ViewColumnsSelected[index].Column;               // Target Column
                    Column sumColumn = _viewSummary.Columns[index];                                 // Summary Source

                    Filter_Text_Compare filter = new Filter_Text_Compare(srcColumn);
                    filter.Match = ElementMatchText.IsEqual;

                    filter.CompareValue = row[sumColumn];

                    filterRoot.Filters.Add(filter);
                }
            }

            return filterRoot;
        }

        /// <summary>
        /// The resource service is located on each copy, and its default clipboard data profile is
        /// converted into the text configuration used by ViewCopy.
        /// </summary>
        private IConfiguration GetClipboardConfig()
        {
            IDataEditResourceService resource = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();
            return resource.DataProfiles.FindClipboardDefault().ToConfiguration(true);
        }

    }
}
