/*
 * Runs a quick filter over a document's data view and shows the matching rows while the filter is
 * still running. Changing the expression, the match mode or the inversion cancels the current run,
 * clears the view and arms a timer, whose tick starts a background filter action. That action
 * writes rows into a packet queue and signals progress from outside the UI flow. A pending flag
 * merges those signals into dispatcher pumps that drain the queue in time slices. Completion does
 * a final full drain, and the current tracker identifies the live run so that callbacks from
 * replaced runs are ignored.
 */
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.AsyncView.Shared;
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
    public class ViewQuickFilterModel : ViewBaseModel<DocumentViewQuickFilter>
    {
        /// <summary>
        /// The three filter settings are saved by GetRecord and restored by Initialise; only
        /// FilterMatchAll starts as true.
        /// </summary>
        private string _filterExpression;
        private bool _filterMatchAll = true;
        private bool _filterInvert;
        private readonly QuickFilterHighlightEffect _highlightFilter;

        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

        /// <summary>
        /// This stamp is taken once at construction and never updated, so the tick gate compares
        /// against the model's creation time.
        /// </summary>
        private readonly DateTime _dtLastPress = DateTime.Now;

        /// <summary>Async search token + infra</summary>
        private ITracker _taskFilterData;

        private RowPacketQueue _rowPacketQueue;
        private RowReceiver _rowReceiver;
        /// <summary>
        /// Set while a SyncDataReceived pump is queued, so that repeated progress signals post at
        /// most one further pump until that pump runs.
        /// </summary>
        private bool _pumpPending;

        public ViewQuickFilterModel(IPageDocument document, DocumentViewQuickFilter viewCurrent) : base(document, viewCurrent)
        {
            // effect to highlight filter matches in edit grid
            _highlightFilter = new QuickFilterHighlightEffect();
            // The effect stays in the grid for the model's lifetime and is removed again in
            // DisposeObject.
            GridView.CellEffects.Add(_highlightFilter);

            // shared resource service
            _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            _rowPacketQueue = new RowPacketQueue();
            _rowReceiver = new RowReceiver(DocumentView.DataView);

            // activity panel
            ActivityPanels.Add(new PanelDataViewQuickFilterModel(this));

            // timer to start search
            if (!EnvironmentHelper.InDesignMode())
            {
                // The timer starts armed with _startSearch set, so the first tick runs a search
                // even with an empty expression. Values restored by Initialise before that tick
                // are used by it.
                _timerUpdate.Tick += _timerUpdate_Tick;
                _timerUpdate.Interval = TimeSpan.FromMilliseconds(25);
                _startSearch = true;
                _timerUpdate.IsEnabled = true;
            }

            // initial description
            UpdateDescription();
        }

        /// <inheritdoc />
        protected override void DisposeObject()
        {
            // Assigning null goes through the setter, which cancels any running tracker before the
            // timer is unhooked.
            TaskFilterData = null;

            if (!EnvironmentHelper.InDesignMode())
            {
                _timerUpdate.Tick -= _timerUpdate_Tick;
                _timerUpdate.IsEnabled = false;
            }

            GridView.CellEffects.Remove<QuickFilterHighlightEffect>();
            _rowReceiver = null;
            _rowPacketQueue = null;
            base.DisposeObject();
        }

        public override DataViewType ViewType => DataViewType.QuickFilter;

        /// <summary>Filter expression</summary>
        public string FilterExpression
        {
            get => _filterExpression;
            set
            {
                if (SetAndNotify(ref _filterExpression, value))
                {
                    // The view is cleared and the previous run cancelled at once, but the new
                    // search waits for the next timer tick.
                    StopQuickFilterProgressive();

                    _startSearch = true;
                    _timerUpdate.IsEnabled = true;
                    UpdateDescription();
                }
            }
        }

        public bool FilterMatchAny
        {
            // Match-any has no field of its own; it is the inverse of _filterMatchAll, so both
            // properties are notified together.
            get => !_filterMatchAll;
            set => FilterMatchAll = !value;
        }

        public bool FilterMatchAll
        {
            get => _filterMatchAll;
            set
            {
                if (SetAndNotify(ref _filterMatchAll, value))
                {
                    StopQuickFilterProgressive();

                    _startSearch = true;
                    _timerUpdate.IsEnabled = true;
                    UpdateDescription();
                    RaisePropertyChanged(nameof(FilterMatchAny));
                }
            }
        }

        public bool FilterInvert
        {
            get => _filterInvert;
            set
            {
                if (SetAndNotify(ref _filterInvert, value))
                {
                    StopQuickFilterProgressive();

                    _startSearch = true;
                    _timerUpdate.IsEnabled = true;
                    UpdateDescription();
                }
            }
        }

        /// <summary>Observable state token.</summary>
        public ITracker TaskFilterData
        {
            get => _taskFilterData;
            private set
            {
                // Replacing the tracker always cancels the old one first, so assigning null is how
                // a running filter is stopped.
                if (!Equals(_taskFilterData, value))
                {
                    if (_taskFilterData != null)
                    {
                        _taskFilterData.Cancel();
                        _taskFilterData = null;
                    }

                    _taskFilterData = value;
                    _ = _taskFilterData; // not triggering anything

                    // CanStartFilter depends on this value being null, so this notification is
                    // what lets the start command become enabled again.
                    RaisePropertyChanged(nameof(TaskFilterData));
                }
            }
        }

        /// <inheritdoc />
        protected internal override void OnNameChanged()
        {
            UpdateDescription();
            base.OnNameChanged();
        }

        /// <inheritdoc />
        public override void Initialise(ViewSetRecordShared viewRecord)
        {
            ViewRecord_ApplyRecord(viewRecord);
            if (viewRecord is ViewSetRecordQuickFilter r)
            {
                // The fields are written directly, so no change notification, view reset or search
                // restart happens here.
                _filterExpression = r.FilterExpression;
                _filterMatchAll = r.FilterMatchAll;
                _filterInvert = r.FilterInvert;
                UpdateDescription();
            }
        }

        /// <inheritdoc />
        public override ViewSetRecordShared GetRecord()
        {
            return ViewRecord_ApplyPresenter(new ViewSetRecordQuickFilter
            {
                FilterExpression = _filterExpression,
                FilterMatchAll = _filterMatchAll,
                FilterInvert = _filterInvert
            });
        }

        private readonly IDataEditResourceService _sharedResource;

        #region Command

        /// <summary>Update expression</summary>
        public ICommand CommandStartFilter => _cmdStartFilter ?? (_cmdStartFilter = new RelayCommand(ActionStartFilter, CanStartFilter));

        private RelayCommand _cmdStartFilter;

        private bool _startSearch;

        /// <summary>
        /// An empty expression does nothing here. The settings setters, by contrast, arm a search
        /// whatever the expression is.
        /// </summary>
        private void ActionStartFilter(object objParam)
        {
            if (!string.IsNullOrEmpty(_filterExpression))
            {
                _startSearch = true;
                _timerUpdate.IsEnabled = true;
            }
        }

        /// <summary>
        /// The command is enabled only when a data view exists, the expression is non-empty and no
        /// filter run is active.
        /// </summary>
        private bool CanStartFilter(object objParam)
        {
            if (DocumentView?.DataView == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(_filterExpression))
            {
                return false;
            }

            return TaskFilterData == null;
        }

        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            // Example: a tick 0.1 s after construction returns early, while a tick at 0.3 s can go
            // on and start the search.
            if (DateTime.Now - _dtLastPress < TimeSpan.FromSeconds(0.25))
            {
                return;
            }

            if (_startSearch)
            {
                _startSearch = false;
                StartQuickFilterProgressive();

                // The highlight gets the same expression and inversion at the moment the run
                // starts, so the grid marks what this run filters by.
                _highlightFilter.Filter = _filterExpression;
                _highlightFilter.Invert = _filterInvert;
                _timerUpdate.IsEnabled = false;
            }
        }

        #endregion Command

        #region Overrides

        protected internal override void OnPanelChanged()
        {
            // Highlighting is muted whenever the first panel is not the active one.
            _highlightFilter.Muted = PanelIndex != 0;
            base.OnPanelChanged();
        }

        #endregion Overrides

        #region Async Functions

        private void StartQuickFilterProgressive()
        {
            // The old run is dropped before the queue and view are reset, so its leftover pumps
            // fail the tracker identity check instead of refilling the view.
            TaskFilterData = null;
            _rowPacketQueue.Reset();
            DocumentView.DataView.ResetView();

            var paramsData = new ProgressiveQuickFilterParams
            {
                Source = DocumentView.DataView.Source,
                Filter = _filterExpression,
                MatchAll = _filterMatchAll,
                Invert = _filterInvert,
                Target = _rowPacketQueue,
                CallbackRowUpdate = AsyncDataReceived
            };

            // A pump still queued from the old run will also clear this flag, but it adds no rows.
            _pumpPending = false;
            // The returned tracker becomes the identity that every later pump and completion
            // callback is checked against.
            TaskFilterData = DocumentPage?.Processor.Start<ProgressiveQuickFilterAction, ProgressiveQuickFilterParams, ProgressiveLoadResult>(paramsData, AsyncQuickFilterProgressiveComplete);

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        private void StopQuickFilterProgressive()
        {
            TaskFilterData = null;

            _timerUpdate.IsEnabled = false;
            _rowPacketQueue.Reset();

            DocumentView.DataView.ResetView();

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        /// <summary>
        /// Progress callbacks may arrive often. This one posts one Background-priority pump, so
        /// input and rendering go first, and ignores further signals until that pump clears the
        /// flag.
        /// </summary>
        private void AsyncDataReceived(ITracker tracker)
        {
            if (_pumpPending)
            {
                return;
            }

            _pumpPending = true;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<ITracker>(SyncDataReceived), tracker);
        }

        private void SyncDataReceived(ITracker tracker)
        {
            // Drops pumps queued by a run that has since been cancelled or replaced, so its rows
            // never reach the view; such a pump only releases the pending flag.
            if (!ReferenceEquals(_taskFilterData, tracker))
            {
                _pumpPending = false;
                return;
            }

            // Taken before draining so the code can tell whether this pump put the first rows into
            // an empty view.
            var viewWasEmpty = DocumentView.DataView.Rows.Count == 0;

            try
            {
                // Cleared before draining, so a progress signal that arrives during processing can
                // post a new pump.
                _pumpPending = false;
                // Change notifications are held while rows are added in bulk; the finally block
                // releases them even if processing throws.
                HoldNotify();

                // Each pump spends at most 85 ms on the queue. When ProcessQueue returns true and
                // no pump was posted meanwhile, the pump posts itself again to carry on.
                if (_rowReceiver.ProcessQueue(_rowPacketQueue, TimeSpan.FromMilliseconds(85)))
                {
                    if (!_pumpPending)
                    {
                        _pumpPending = true;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<ITracker>(SyncDataReceived), tracker);
                    }
                }
            }
            finally
            {
                ReleaseNotify();
            }

            // due to worn out caching,
            // schedule autosize when data loaded, and it was empty on start
            if (viewWasEmpty)
            {
                // Runs only for the pump that first filled an empty view; later pumps skip it.
                RefreshAutoSize(false, false);
            }

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        private void AsyncQuickFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
        {
            // This overload posts at Normal priority, which is ahead of the Background-priority
            // pumps still waiting.
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<ProgressiveLoadResult>>(SyncQuickFilterProgressiveComplete), tracker);
        }

        private void SyncQuickFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
        {
            if (!ReferenceEquals(_taskFilterData, tracker))
            {
                return;
            }

            // Clearing the tracker makes any remaining queued pumps stale, so the unbounded flush
            // below is the last drain for this run.
            TaskFilterData = null;
            _pumpPending = false;

            try
            {
                HoldNotify();

                // flush
                var result = tracker.Result;
                Debug.Assert(result != null, nameof(result) + " != null");
                // A null budget drains whatever is still in the queue, without the 85 ms slice
                // used during progress.
                _rowReceiver.ProcessQueue(_rowPacketQueue, null);
            }
            finally
            {
                ReleaseNotify();
            }

            _timerUpdate.IsEnabled = false;
            // Unlike the early autosize in SyncDataReceived, this one passes true as its second
            // argument.
            RefreshAutoSize(false, true);

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();

            AppEnvironment.StartMemoryCleanup(); // async cleanup to not take ages
        }

        #endregion Async Functions

        private void UpdateDescription()
        {
            if (string.IsNullOrEmpty(_filterExpression))
            {
                // The description reports the expression and inversion only; match mode does not
                // appear in it.
                DocumentView.Description = $"Empty - no filter";
            }
            else
            {
                DocumentView.Description = $"Filtered by{(_filterInvert ? " NOT" : string.Empty)} '{_filterExpression}'";
            }
        }
    }
}
