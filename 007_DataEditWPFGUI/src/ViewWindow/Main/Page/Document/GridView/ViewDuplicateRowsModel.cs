/*
 * View model for a document view that finds duplicate rows: the user picks key columns and match
 * options, a background action finds the matching rows, and these are appended to the view's data
 * and sorted by the chosen columns. The options are read from per-view settings at construction
 * and written back on dispose. Initialise can restore them from a ViewSetRecordDuplicateRows,
 * which GetRecord produces. A search runs through the document page's processor, and its tracker
 * is kept in TaskDuplicateRowsData. Replacing that tracker cancels the previous run, and a
 * completion is applied on the UI thread only if its tracker is still the current one.
 */
using DataApp.Shared.WPFGUI.Models.GridView.Shared;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet.Model;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityView;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView
{
    public class ViewDuplicateRowsModel : ViewBaseModel<DocumentViewDuplicateRows>
    {
        /// <summary>
        /// Settings load first, so the option fields hold their saved values before any later step
        /// reads them.
        /// </summary>
        public ViewDuplicateRowsModel(ZoneBase modelZone, IPageDocument document, DocumentViewDuplicateRows viewCurrent) : base(modelZone, document, viewCurrent)
        {
            SettingsLoad();
            this._sharedResource = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();

            _columnSelectMulti.SourceColumns = DocumentView.DataView.Source.Columns;
            // Any change to the selected columns re-sorts the rows and moves those columns to the
            // front, through ApplyKeySort.
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;
            // The sync command copies the page's currently selected columns into the selector. It
            // is enabled only when the page's current view reports available columns, and it is
            // disabled when there is no page.
            _columnSelectMulti.CommandSyncColumns = new RelayCommand(obj =>
            {
                _columnSelectMulti.UpdateSelection(DocumentPage?.ViewCurrent.SelectedColumnsIDs());
            }, obj =>
            {
                return DocumentPage?.ViewCurrent.HaveAvailableColumns() ?? false;
            });

            // add initial panel
            this.ActivityPanels.Add(new PanelDataViewDuplicateRowsModel(this.Zone, this));

            WelmeLio.ApplicationCore.WPF.ViewModel.BaseCoreViewModel.InDesignMode();

            UpdateDescription();
        }
        /// <summary>
        /// Options are saved before anything is released. Clearing TaskDuplicateRowsData cancels a
        /// running search, so its completion no longer matches and is dropped. Detaching the
        /// handler stops the selector from calling back into this model.
        /// </summary>
        protected override void DisposeObject()
        {
            SettingsSave();

            TaskDuplicateRowsData = null;
            _columnSelectMulti.CommandSyncColumns = null;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;

            base.DisposeObject();
        }
        public override DataViewType ViewType => DataViewType.DuplicateRows;
        public ColumnSelectMultiControlModel ColumnsSelect => _columnSelectMulti;
        public bool MatchCase { get => _matchCase; set => SetAndNotify(ref _matchCase, value); }
        public bool IgnoreSymbols { get => _ignoreSymbols; set => SetAndNotify(ref _ignoreSymbols, value); }
        public bool IgnoreEmpty { get => _ignoreEmpty; set => SetAndNotify(ref _ignoreEmpty, value); }
        public bool InvertResults { get => _invertResults; set => SetAndNotify(ref _invertResults, value); }
        public ITracker? TaskDuplicateRowsData
        {
            get => _taskDuplicateRowsData;
            // Setting a different tracker cancels the old one before storing the new one, so
            // assigning null is how a run is stopped. Assigning the same instance does nothing and
            // raises no notification.
            private set
            {
                if (!Equals(_taskDuplicateRowsData, value))
                {
                    if (_taskDuplicateRowsData != null)
                    {
                        _taskDuplicateRowsData.Cancel();
                        _taskDuplicateRowsData = null;
                    }

                    _taskDuplicateRowsData = value;

                    RaisePropertyChanged(nameof(TaskDuplicateRowsData));
                }
            }
        }
        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public ICommand CommandFindDuplicateRows => _cmdFindDuplicateRows ?? (_cmdFindDuplicateRows = new RelayCommand(ActionFindDuplicateRows, CanFindDuplicateRows));
        private void ActionFindDuplicateRows(object objParam)
        {
            StopFindDuplicateRows();
            StartFindDuplicateRows();
        }
        /// <summary>
        /// Enabled only when there is a data view and at least one key column, because with no
        /// columns there is nothing to compare rows on.
        /// </summary>
        private bool CanFindDuplicateRows(object objParam)
        {
            if (DocumentView?.DataView == null)
                return false;

            return _columnSelectMulti.ViewColumnsSelected.Count > 0;
        }

        protected internal override void OnNameChanged()
        {
            UpdateDescription();

            base.OnNameChanged();
        }
        /// <summary>
        /// ViewRecord_ApplyRecord runs for any record, including null or a record of another type.
        /// Only a ViewSetRecordDuplicateRows restores columns and options. A search then starts
        /// whenever any columns are selected, whether they came from the record or were already
        /// selected.
        /// </summary>
        public override void Initialise(ViewSetRecordShared? viewRecord)
        {
            var record = viewRecord as ViewSetRecordDuplicateRows;
            ViewRecord_ApplyRecord(viewRecord);
            if (record != null)
            {
                // Column IDs are collected into a set, so a column listed twice in the record is
                // selected once.
                var selectIDs = new HashSet<uint>(record.ColumnsSelected.Select((col) => col.Column.ID));
                _columnSelectMulti.UpdateSelection(selectIDs);
                this.MatchCase = record.MatchCase;
                this.IgnoreSymbols = record.IgnoreSymbols;
                this.IgnoreEmpty = record.IgnoreEmpty;
                this.InvertResults = record.InvertResults;

                UpdateDescription();
            }

            // start finding rows, if columns
            if (_columnSelectMulti.ViewColumnsSelected.Count > 0)
            {
                StartFindDuplicateRows();
            }
        }

        /// <summary>
        /// Captures the current options and the selected columns in their order, then returns the
        /// record after passing it through ViewRecord_ApplyPresenter.
        /// </summary>
        public override ViewSetRecordShared GetRecord()
        {
            var record = new ViewSetRecordDuplicateRows()
            {
                MatchCase = this._matchCase,
                IgnoreSymbols = this._ignoreSymbols,
                IgnoreEmpty = this._ignoreEmpty,
                InvertResults = this._invertResults
            };

            record.ColumnsSelected.Load(_columnSelectMulti.ViewColumnsSelected.Select((item) => new ColumnSelectRecord(item.Column)));

            return ViewRecord_ApplyPresenter(record);
        }

        private void ViewColumnsSelected_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            ApplyKeySort();
        }

        /// <summary>
        /// UpdatesHold and UpdatesRelease bracket the asynchronous action, and the selector is
        /// released before the base handling runs.
        /// </summary>
        protected override void OnAsyncAction(bool active)
        {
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
        /// <summary>
        /// Any current run is cleared and the data view reset first, and only then are the results
        /// of the new run appended on completion.
        /// </summary>
        private void StartFindDuplicateRows()
        {
            TaskDuplicateRowsData = null;
            DocumentView.DataView.ResetView();

            // default 'SourceRows' on drdView
            var param = new FindDuplicateRowsParams()
            {
                Source = DocumentView.DataView.Source,
                Columns = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray(),
                MatchCase = this._matchCase,
                IgnoreSymbols = this._ignoreSymbols,
                IgnoreEmpty = this._ignoreEmpty,
                Invert = this._invertResults
            };
            // The tracker that Start returns becomes the current one, and
            // AsyncFindDuplicateRowsComplete receives the finished tracker.
            TaskDuplicateRowsData = DocumentPage?.Processor.Start<FindDuplicateRowsAction, FindDuplicateRowsParams, FindDuplicateRowsResult>(param, AsyncFindDuplicateRowsComplete);
            DocumentContainer.UpdateStatus();
            DocumentPage!.UpdateStatus();
            UpdateDescription();
        }
        private void AsyncFindDuplicateRowsComplete(ITracker<FindDuplicateRowsResult> tracker)
        {
            // Posts the work to the application dispatcher, so the view's data, status and
            // notifications are updated on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<FindDuplicateRowsResult>>(SyncFindDuplicateRowsComplete), tracker);
        }
        private void SyncFindDuplicateRowsComplete(ITracker<FindDuplicateRowsResult> tracker)
        {
            // has the tracker changed, return
            if (_taskDuplicateRowsData != tracker)
                return;

            // Clearing goes through the setter: it calls Cancel on this finished tracker, drops
            // it, and raises the change so the status shows no run in progress.
            TaskDuplicateRowsData = null;

            // apply results
            try
            {
                // do not make this a async operation (causes UI updating problems)
                HoldNotify();

                // append results
                var result = tracker.Result;
                if (result.Result != null)
                {
                    // Rows are appended in one call and then sorted with moveColumns false, so any
                    // column order the user has set is kept.
                    DocumentView.DataView.AppendLoadView(result.Result, result.Result.Length);

                    // append rows to the end, no need to force the view column on to the user
                    ApplyKeySort(false);
                }
            }
            finally
            {
                // Released in finally, so notifications resume even if appending or sorting
                // throws.
                ReleaseNotify();
            }
            RefreshAutoSize(false, true);
            DocumentContainer.UpdateStatus();
            DocumentPage!.UpdateStatus();
            // Reports the data view's row count after the append; for example, 12 loaded rows give
            // "12 duplicates found.".
            DocumentPage!.ShowNotification(typeof(ViewDuplicateRowsModel), $"{DocumentView.DataView.Rows.Count} duplicates found.", MessageLevel.Normal);

            AppEnvironment.StartMemoryCleanup();
        }


        /// <summary>
        /// With no columns selected the description reads "Empty - no columns selected". Otherwise
        /// it is "Duplicates for " followed by whatever MakeColumnsDescription builds from the
        /// selected columns' models.
        /// </summary>
        private void UpdateDescription()
        {
            if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
            {
                DocumentView.Description = $"Empty - no columns selected";
            }
            else
            {
                DocumentView.Description = $"Duplicates for {_columnSelectMulti.ViewColumnsSelected.Select((item) => item.Model).MakeColumnsDescription()}";
            }
        }

        /// <summary>
        /// Walks the selected columns from last to first, moving each one to position 0. For a
        /// selection A, B, C it moves C, then B, then A, which leaves A, B, C at the front in
        /// selection order. rowSort starts as null, and each column is added in that same reverse
        /// order.
        /// </summary>
        private void ApplyKeySort(bool moveColumns = true)
        {
            HoldNotify();

            if (moveColumns)
            {
                // bring any columns ahead
                DocumentView.DataView.ViewColumns.SyncAll(true);
            }

            // The sort is cleared before the options change, and the combined sort is assigned
            // once at the end, all while notifications are held.
            DocumentView.DataView.Rows.Sort = RowSort.Empty;

            // sort based on column order
            RowSort? rowSort = null;
            for (int index = _columnSelectMulti.ViewColumnsSelected.Count - 1; index >= 0; index--)
            {
                Column column = _columnSelectMulti.ViewColumnsSelected[index].Model;
                if (moveColumns)
                {
                    DocumentView.DataView.ViewColumns[column].MoveItemTo(0);
                }
                rowSort += column;
            }

            // new sort options
            DocumentView.DataView.Rows.MatchCaseSort = _matchCase;
            DocumentView.DataView.Rows.IgnoreSymbolsSort = _ignoreSymbols;

            //final sort
            DocumentView.DataView.Rows.Sort = rowSort;

            ReleaseNotify();
        }
        /// <summary>
        /// Each option defaults to false when no saved value exists.
        /// </summary>
        private void SettingsLoad()
        {
            _matchCase = base.ViewSettings.GetValue<bool>(nameof(MatchCase), false);
            _ignoreSymbols = base.ViewSettings.GetValue<bool>(nameof(IgnoreSymbols), false);
            _ignoreEmpty = base.ViewSettings.GetValue<bool>(nameof(IgnoreEmpty), false);
            _invertResults = base.ViewSettings.GetValue<bool>(nameof(InvertResults), false);
        }
        private void SettingsSave()
        {
            ViewSettings[nameof(MatchCase)] = _matchCase;
            ViewSettings[nameof(IgnoreSymbols)] = _ignoreSymbols;
            ViewSettings[nameof(IgnoreEmpty)] = _ignoreEmpty;
            ViewSettings[nameof(InvertResults)] = _invertResults;
        }

        private bool _matchCase = false;
        private bool _ignoreSymbols = false;
        private bool _ignoreEmpty = false;
        private bool _invertResults = false;
        /// <summary>
        /// Shared with the XAML through ColumnsSelect; its selection drives the sort, the
        /// description and the search parameters.
        /// </summary>
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new ColumnSelectMultiControlModel(true);
        private ITracker? _taskDuplicateRowsData = null;
        private readonly IDataEditResourceService _sharedResource;
        private RelayCommand? _cmdFindDuplicateRows;
    }
}
