/*
 * View model for a grid page that lists rows sharing values in a user-chosen set of columns. The
 * match-case, ignore-symbols, ignore-empty and invert options are read from view settings when the
 * model is built and written back on dispose. Initialise applies a saved record, and GetRecord
 * packs the current state into a new one. A search cancels the running tracker, empties the data
 * view and starts FindDuplicateRowsAction on the page processor. Its completion is handed to the
 * UI dispatcher, ignored unless its tracker is still current, and otherwise appends the result
 * rows and sorts them by the selected columns.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet.Model;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
    public class ViewDuplicateRowsModel : ViewBaseModel<DocumentViewDuplicateRows>
    {
        /// <summary>
        /// The column picker's selection feeds the search parameters, the description, the saved
        /// record and the sort keys, and its order sets both sort-key order and column order.
        /// </summary>
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new ColumnSelectMultiControlModel(true);
        private bool _matchCase;
        private bool _ignoreSymbols;
        private bool _ignoreEmpty;
        private bool _invertResults;
        /// <summary>
        /// Tracker of the running search, or null when none runs; a completion from any other
        /// tracker is discarded.
        /// </summary>
        private ITracker _taskDuplicateRowsData;

        private readonly IDataEditResourceService _sharedResource;
        private RelayCommand _cmdFindDuplicateRows;

        public ViewDuplicateRowsModel(IPageDocument document, DocumentViewDuplicateRows viewCurrent)
            : base(document, viewCurrent)
        {
            // The stored options go straight into the backing fields, so no change notifications
            // fire during construction.
            SettingsLoad();
            _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            _columnSelectMulti.SourceColumns = DocumentView.DataView.Source.Columns;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;
            // Copies the column selection from the page's current view; the command is disabled
            // when there is no page or no available columns.
            _columnSelectMulti.CommandSyncColumns = new RelayCommand(
                obj => _columnSelectMulti.UpdateSelection(DocumentPage != null ? PresenterHelper.SelectedColumnsIDs(DocumentPage.ViewCurrent) : null),
                obj => DocumentPage != null && PresenterHelper.HaveAvailableColumns(DocumentPage.ViewCurrent));


            ActivityPanels.Add(new PanelDataViewDuplicateRowsModel(this));
            EnvironmentHelper.InDesignMode();
            UpdateDescription();
        }
        protected override void DisposeObject()
        {
            SettingsSave();
            // Clearing through the property cancels a search still running, so its later
            // completion no longer matches and is dropped.
            TaskDuplicateRowsData = null;
            _columnSelectMulti.CommandSyncColumns = null;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;
            base.DisposeObject();
        }

        #region ItemProperties

        public override DataViewType ViewType => DataViewType.DuplicateRows;

        public ColumnSelectMultiControlModel ColumnsSelect => _columnSelectMulti;

        public bool MatchCase
        {
            get => _matchCase;
            set => SetAndNotify(ref _matchCase, value);
        }

        public bool IgnoreSymbols
        {
            get => _ignoreSymbols;
            set => SetAndNotify(ref _ignoreSymbols, value);
        }

        public bool IgnoreEmpty
        {
            get => _ignoreEmpty;
            set => SetAndNotify(ref _ignoreEmpty, value);
        }

        public bool InvertResults
        {
            get => _invertResults;
            set => SetAndNotify(ref _invertResults, value);
        }

        public ITracker TaskDuplicateRowsData
        {
            get => _taskDuplicateRowsData;
            private set
            {
                // Assigning the same tracker again does nothing, so a running search is never
                // cancelled by its own reassignment.
                if (!Equals(_taskDuplicateRowsData, value))
                {
                    // The old tracker is cancelled before it is replaced, so at most one search
                    // stays live.
                    _taskDuplicateRowsData?.Cancel();
                    _taskDuplicateRowsData = null;
                    _taskDuplicateRowsData = value;

                    RaisePropertyChanged();
                }
            }
        }

        public ICommand CommandFindDuplicateRows => _cmdFindDuplicateRows ?? (_cmdFindDuplicateRows = new RelayCommand(ActionFindDuplicateRows, CanFindDuplicateRows));

        #endregion

        #region CommandActions

        private void ActionFindDuplicateRows(object objParam)
        {
            // Any running search is cancelled first, so only the newest results reach the view.
            StopFindDuplicateRows();
            StartFindDuplicateRows();
        }

        private bool CanFindDuplicateRows(object objParam)
        {
            if (DocumentView?.DataView == null)
                return false;

            // A search needs at least one selected column.
            return _columnSelectMulti.ViewColumnsSelected.Count > 0;
        }
        #endregion

        #region Methods

        protected internal override void OnNameChanged()
        {
            UpdateDescription();
            base.OnNameChanged();
        }

        public override void Initialise(ViewSetRecordShared viewRecord)
        {
            ViewSetRecordDuplicateRows viewSetSettings = viewRecord as ViewSetRecordDuplicateRows;

            // Base record settings apply even when the record is not a duplicate-rows record; only
            // the options and selection below depend on the type.
            ViewRecord_ApplyRecord(viewRecord);

            if (viewSetSettings != null)
            {
                // Column IDs go into a set, so a column listed twice in the record is selected
                // once.
                var columns = new HashSet<uint>(viewSetSettings.ColumnsSelected
                    .Select((ColumnSelectRecord col) => col.Column.ID)
                );
                _columnSelectMulti.UpdateSelection(columns);
                MatchCase = viewSetSettings.MatchCase;
                IgnoreSymbols = viewSetSettings.IgnoreSymbols;
                IgnoreEmpty = viewSetSettings.IgnoreEmpty;
                InvertResults = viewSetSettings.InvertResults;
                UpdateDescription();
            }
            // The search starts right away whenever a selection exists, including one kept from
            // before when the record was of another type.
            if (_columnSelectMulti.ViewColumnsSelected.Count > 0)
                StartFindDuplicateRows();
        }

        public override ViewSetRecordShared GetRecord()
        {
            var result = new ViewSetRecordDuplicateRows()
            {
                MatchCase = _matchCase,
                IgnoreSymbols = _ignoreSymbols,
                IgnoreEmpty = _ignoreEmpty,
                InvertResults = _invertResults,
            };
            // Selected columns are stored in selection order, which Initialise later rebuilds by
            // ID.
            result.ColumnsSelected.Load(_columnSelectMulti.ViewColumnsSelected
                .Select((ColumnItem item) => new ColumnSelectRecord(item.Column))
            );

            return ViewRecord_ApplyPresenter(result);
        }

        /// <summary>
        /// A selection change only reorders columns and re-sorts the current rows; it does not
        /// rerun the search.
        /// </summary>
        private void ViewColumnsSelected_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ApplyKeySort(true);
        }

        protected override void OnAsyncAction(bool active)
        {
            // Column selection updates are held while an async action runs and released when it
            // ends.
            if (active)
                _columnSelectMulti.UpdatesHold();
            else
                _columnSelectMulti.UpdatesRelease();

            base.OnAsyncAction(active);
        }

        private void StopFindDuplicateRows()
        {
            TaskDuplicateRowsData = null;
        }

        private void StartFindDuplicateRows()
        {
            TaskDuplicateRowsData = null;
            // The view is emptied first, so the appended result replaces earlier rows instead of
            // adding to them.
            DocumentView.DataView.ResetView();

            // The parameters snapshot the current options, so changing them afterwards does not
            // affect the running search.
            var setting = new FindDuplicateRowsParams()
            {
                Source = DocumentView.DataView.Source,
                Columns = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray(),
                MatchCase = _matchCase,
                IgnoreSymbols = _ignoreSymbols,
                IgnoreEmpty = _ignoreEmpty,
                Invert = _invertResults,
            };
            // With no page the tracker stays null and no search is started.
            TaskDuplicateRowsData = DocumentPage?.Processor.Start<FindDuplicateRowsAction, FindDuplicateRowsParams, FindDuplicateRowsResult>(setting, AsyncFindDuplicateRowsComplete);

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
            UpdateDescription();
        }

        private void AsyncFindDuplicateRowsComplete(ITracker<FindDuplicateRowsResult> tracker)
        {
            // The completion may arrive off the UI thread; BeginInvoke queues the handling on the
            // application dispatcher.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action<ITracker<FindDuplicateRowsResult>>(SyncFindDuplicateRowsComplete), tracker);
        }

        private void SyncFindDuplicateRowsComplete(ITracker<FindDuplicateRowsResult> tracker)
        {
            // A stale result is dropped when a newer search or a cancel has already replaced the
            // tracker.
            if (_taskDuplicateRowsData != tracker)
                return;

            // Releasing the finished tracker raises a property change, so bindings see that no
            // search is running.
            TaskDuplicateRowsData = null;
            try
            {
                // Notifications are held while rows are appended and sorted; the finally block
                // releases them even when reading the result throws.
                HoldNotify();
                FindDuplicateRowsResult result = tracker.Result;
                if (result.Result != null)
                {
                    DocumentView.DataView.AppendLoadView(result.Result, result.Result.Length);
                    ApplyKeySort(false);
                }
            }
            finally
            {
                ReleaseNotify();
            }

            RefreshAutoSize(false, true);
            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
            // The count is the view's row count after the append, so twelve result rows give "12
            // duplicates found."
            DocumentPage.ShowNotification(typeof(ViewDuplicateRowsModel), string.Format("{0} duplicates found.", DocumentView.DataView.Rows.Count), MessageLevel.Information);
            AppEnvironment.StartMemoryCleanup();
        }

        private void UpdateDescription()
        {
            if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
                DocumentView.Description = "Empty - no columns selected";
            else
            {
                // The description lists the selected columns, and a non-empty selection replaces
                // the empty-selection text.
                DocumentView.Description = "Duplicates for " + _columnSelectMulti.ViewColumnsSelected
                    .Select(item => item.Model).MakeColumnsDescription();
            }
        }

        /// <summary>
        /// Builds a multi-key row sort from the selected columns, optionally moving those columns
        /// to the front.
        /// </summary>
        private void ApplyKeySort(bool moveColumns)
        {
            HoldNotify();

            if (moveColumns)
                DocumentView.DataView.ViewColumns.SyncAll(true);

            // The sort is cleared before the case and symbol flags change and reassigned after
            // them, so the new sort is set with the current flags.
            DocumentView.DataView.Rows.Sort = RowSort.Empty;
            {
                RowSort rowSort = null;
                // Walking the selection backwards and moving each column to position 0 leaves the
                // columns in selection order: for A, B, C, it moves C, then B, then A, giving A,
                // B, C at the front.
                for (int index = _columnSelectMulti.ViewColumnsSelected.Count - 1; index >= 0; index--)
                {
                    var column = _columnSelectMulti.ViewColumnsSelected[index].Model;
                    if (moveColumns)
                        DocumentView.DataView.ViewColumns[column].MoveItemTo(0);
                    
                    // The sort starts as null, and each selected column is added to it as a key,
                    // in reverse selection order.
                    rowSort += column;
                }
                DocumentView.DataView.Rows.MatchCaseSort = _matchCase;
                DocumentView.DataView.Rows.IgnoreSymbolsSort = _ignoreSymbols;
                DocumentView.DataView.Rows.Sort = rowSort;
            }
            ReleaseNotify();
        }


        private void SettingsLoad()
        {
            // Each option defaults to false when nothing is stored; the keys match those written
            // by SettingsSave.
            _matchCase = ViewSettings.GetValue("MatchCase", false);
            _ignoreSymbols = ViewSettings.GetValue("IgnoreSymbols", false);
            _ignoreEmpty = ViewSettings.GetValue("IgnoreEmpty", false);
            _invertResults = ViewSettings.GetValue("InvertResults", false);
        }

        private void SettingsSave()
        {
            ViewSettings["MatchCase"] = _matchCase;
            ViewSettings["IgnoreSymbols"] = _ignoreSymbols;
            ViewSettings["IgnoreEmpty"] = _ignoreEmpty;
            ViewSettings["InvertResults"] = _invertResults;
        }

        #endregion
    }
}
