using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.AsyncView.Shared;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityView.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView
{
    /// <summary>
    ///     Provides a specialised grid view model that supports quick filtering operations in a Windows Presentation
    ///     Framework (WPF) data grid, including asynchronous search and result highlighting.
    /// </summary>
    public class ViewQuickFilterModel : ViewBaseModel<DocumentViewQuickFilter>
    {
        #region Fields

        /// <summary>
        /// Match-all is the default, so a new view without a saved record needs every condition to
        /// match.
        /// </summary>
        private bool _filterMatchAll = true;
        private string _filterExpression;
        private bool _filterInvert;

        private readonly DateTime _dtLastPress = DateTime.Now;
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

        private readonly QuickFilterHighlightEffect _highlightFilter;
        private ITracker _taskFilterData;

        private RowPacketQueue _rowPacketQueue;
        private RowReceiver _rowReceiver;

        private bool _pumpPending;
        private bool _startSearch;

        private RelayCommand _cmdStartFilter;
        private readonly IDataEditResourceService _sharedResource;

        #endregion Fields

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the ViewQuickFilterModel class with the specified zone context, document,
        ///     and quick filter view.
        /// </summary>
        /// <remarks>
        ///     If the application is not running in design mode, a timer is initialized to update the view
        ///     after a brief delay. This is typically used in WPF applications requiring a grid filter interface with
        ///     progressive search and temporary result highlighting.
        /// </remarks>
        /// <param name="modelZone">
        ///     The application zone context in which the view model operates. Must not be null. Determines
        ///     the current application context and infrastructure for the view model.
        /// </param>
        /// <param name="document">
        ///     The document associated with the view. Must not be null. Represents the underlying data or
        ///     content displayed in the view.
        /// </param>
        /// <param name="viewCurrent">
        ///     The current document view to filter. Must have the QuickFilter filter type. Determines the
        ///     active filter criteria applied to the view model. If not null, the document associated with this view is
        ///     used as the original document.
        /// </param>
        public ViewQuickFilterModel(ZoneBase modelZone, IPageDocument document, DocumentViewQuickFilter viewCurrent)
            : base(modelZone, document, viewCurrent)
        {
            // The highlight effect is registered on the grid here and removed by type in
            // DisposeObject, so each instance has at most one effect of this type.
            _highlightFilter = new QuickFilterHighlightEffect();
            GridView.CellEffects.Add(_highlightFilter);

            _sharedResource = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();

            _rowPacketQueue = new RowPacketQueue();
            // The receiver writes rows into this view's data view; the queue links it to the
            // background filter.
            _rowReceiver = new RowReceiver(DocumentView.DataView);

            ActivityPanels.Add(new PanelDataViewQuickFilterModel(Zone, this));

            // In design mode the timer is never started, so no filter runs; DisposeObject checks
            // the same flag before detaching the handler.
            if (!BaseCoreViewModel.InDesignMode())
            {
                _timerUpdate.Tick += _timerUpdate_Tick;
                // The timer polls every 25 ms and turns itself off after starting a search, so it
                // only runs while a search is pending.
                _timerUpdate.Interval = TimeSpan.FromMilliseconds(25);

                // Schedules a first search so a view restored with an expression starts filtering
                // without user input.
                _startSearch = true;
                _timerUpdate.IsEnabled = true;
            }

            UpdateDescription();
        }

        /// <summary>
        ///     Releases resources used by the object and detaches event handlers.
        /// </summary>
        /// <remarks>
        ///     Call this method to explicitly dispose of the object when it is no longer needed. After
        ///     calling <see cref="DisposeObject"/>, the object should not be used.
        /// </remarks>
        protected override void DisposeObject()
        {
            // Setting this to null cancels any running filter task before the queue and receiver
            // are dropped.
            TaskFilterData = null;
            if (!BaseCoreViewModel.InDesignMode())
            {
                _timerUpdate.Tick -= _timerUpdate_Tick;
                _timerUpdate.IsEnabled = false;
            }

            GridView.CellEffects.Remove<QuickFilterHighlightEffect>();

            // These are cleared after the task is cancelled. A late callback is ignored by the
            // tracker check in the sync handlers.
            _rowReceiver = null;
            _rowPacketQueue = null;

            base.DisposeObject();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        ///     Gets the view type associated with the current instance.
        /// </summary>
        public override DataViewType ViewType => DataViewType.QuickFilter;

        /// <summary>
        ///     Gets or sets the expression used to filter data in the current context.
        /// </summary>
        /// <remarks>
        ///     Setting the FilterExpression property stops any running filter, schedules a new search and
        ///     updates the view description.
        /// </remarks>
        public string FilterExpression
        {
            get => _filterExpression;
            set
            {
                // Nothing happens when the same value is set again, so re-entering the same text
                // does not restart the filter.
                if (SetAndNotify(ref _filterExpression, value))
                {
                    // Stopping first cancels the old task and clears the view, so rows from the
                    // old expression never mix with the new results.
                    StopQuickFilterProgressive();

                    // The search is not started here. The timer tick starts it, so several quick
                    // changes lead to a single run.
                    _startSearch = true;
                    _timerUpdate.IsEnabled = true;

                    UpdateDescription();
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether any of the filter conditions must be matched.
        /// </summary>
        public bool FilterMatchAny
        {
            // This is stored only as the inverse of match-all, so the two properties can never
            // disagree.
            get => !_filterMatchAll;
            set => FilterMatchAll = !value;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether all filter conditions must be matched for the filter to apply.
        /// </summary>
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
                    // Any has no field of its own, so its change must be raised by hand whenever
                    // match-all changes.
                    RaisePropertyChanged(nameof(FilterMatchAny));
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value that indicates whether filtering is applied to the exclusion set.
        /// </summary>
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

        /// <summary>
        ///     Gets or sets the current task filter data used to control task retrieval and processing behavior.
        /// </summary>
        /// <remarks>
        ///     Setting the TaskFilterData property cancels any associated pending operations or
        ///     tasks before applying the new filter, ensuring that only the result matching the updated assignment
        ///     criteria are processed. Subscribers are notified when the property value changes.
        /// </remarks>
        public ITracker TaskFilterData
        {
            get => _taskFilterData;
            private set
            {
                // Assigning the same tracker does nothing, so a running task is not cancelled by
                // setting it again.
                if (!Equals(_taskFilterData, value))
                {
                    if (_taskFilterData != null)
                    {
                        // The old task is cancelled before it is replaced. Its later callbacks
                        // fail the ReferenceEquals checks and are dropped.
                        _taskFilterData.Cancel();
                        _taskFilterData = null;
                    }

                    _taskFilterData = value;

                    RaisePropertyChanged(nameof(TaskFilterData));
                }
            }
        }

        #endregion Properties

        #region Event Relays

        /// <summary>
        ///     Called when the name of the associated property changes.
        /// </summary>
        protected internal override void OnNameChanged()
        {
            UpdateDescription();
            base.OnNameChanged();
        }

        #endregion Event Relays

        #region Serialisation

        /// <summary>
        ///     Initializes the view with the specified view record configuration.
        /// </summary>
        /// <param name="viewRecord">
        ///     The view set record containing initialization data. If this parameter is of type
        ///     ViewSetRecordQuickFilter, its properties are used to configure the quick filter settings for the view.
        /// </param>
        public override void Initialise(ViewSetRecordShared viewRecord)
        {
            ViewRecord_ApplyRecord(viewRecord);

            if (viewRecord is ViewSetRecordQuickFilter viewSetRecordQuickFilter)
            {
                // Fields are set directly rather than through the properties, so restoring a
                // record does not stop a filter or schedule another.
                _filterExpression = viewSetRecordQuickFilter.FilterExpression;
                _filterMatchAll = viewSetRecordQuickFilter.FilterMatchAll;
                _filterInvert = viewSetRecordQuickFilter.FilterInvert;

                UpdateDescription();
            }
        }

        /// <summary>
        ///     Returns a new instance of ViewSetRecordQuickFilter that reflects the current filter expression
        ///     and filter settings.
        /// </summary>
        /// <returns>
        ///     A ViewSetRecordQuickFilter object containing the current filter expression, match-all, and
        ///     filter invert settings. The object is populated with the latest view record values.
        /// </returns>
        public override ViewSetRecordShared GetRecord()
        {
            return ViewRecord_ApplyPresenter(new ViewSetRecordQuickFilter
                                             {
                                                 FilterExpression = _filterExpression,
                                                 FilterMatchAll = _filterMatchAll,
                                                 FilterInvert = _filterInvert
                                             });
        }

        #endregion Serialisation

        #region Command

        /// <summary>
        ///     Gets the command that executes the filter operation.
        /// </summary>
        public ICommand CommandStartFilter =>
            _cmdStartFilter ?? (_cmdStartFilter = new RelayCommand(ActionStartFilter, CanStartFilter));

        /// <summary>
        ///     Initiates the filter operation using the specified filter expression.
        /// </summary>
        /// <param name="objParam">
        ///     An optional parameter passed to the filter operation. The value is ignored in this method
        ///     and may be null.
        /// </param>
        private void ActionStartFilter(object objParam)
        {
            // An empty or null expression is ignored, which matches CanStartFilter.
            if (!string.IsNullOrEmpty(_filterExpression))
            {
                _startSearch = true;
                _timerUpdate.IsEnabled = true;
            }
        }

        /// <summary>
        ///     Determines whether the filter operation can start based on the current document, filter expression, and
        ///     task state.
        /// </summary>
        /// <param name="objParam">
        ///     An optional parameter passed to the filtering operation. Typically null when initiating a new
        ///     filter.
        /// </param>
        /// <returns>
        ///     true if the filter can be started; otherwise, false.
        /// </returns>
        private bool CanStartFilter(object objParam)
        {
            // Is Data in view ?
            if (DocumentView?.DataView == null)
            {
                return false;
            }

            // Empty pattern ?
            if (string.IsNullOrEmpty(_filterExpression))
            {
                return false;
            }

            // If TaskFilterData is null the no task are running
            return TaskFilterData == null;
        }

        #endregion Command

        #region Timer

        /// <summary>
        ///     Handles the timer's Tick event to initiate a filter operation if the required conditions are met.
        /// </summary>
        /// <remarks>
        ///     This method is intended to be called as an event handler for the Tick event of a <see
        ///     cref="DispatcherTimer"/>. It performs a filter operation only if the required conditions are fulfilled
        ///     and a short delay has elapsed since the last key press.
        /// </remarks>
        /// <param name="sender">
        ///     The source of the Tick event, typically the DispatcherTimer instance.
        /// </param>
        /// <param name="e">
        ///     Event data associated with the Tick event. This parameter is not used by the method.
        /// </param>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now - _dtLastPress < TimeSpan.FromSeconds(0.25))
            {
                return;
            }

            // The flag is cleared before starting, so each request produces exactly one
            // StartQuickFilterProgressive call.
            if (_startSearch)
            {
                _startSearch = false;

                StartQuickFilterProgressive();
                // The highlight takes the same expression and invert flag as the filter that was
                // just started, so highlighted cells follow the current results.
                _highlightFilter.Filter = _filterExpression;
                _highlightFilter.Invert = _filterInvert;

                _timerUpdate.IsEnabled = false;
            }
        }

        #endregion Timer

        #region Page Event Handling

        /// <summary>
        ///     Handles changes to the panel assignment and updates the highlight filter's mute state accordingly.
        /// </summary>
        /// <remarks>
        ///     Call this method when the panel changes to ensure that the highlight filter reflects the appropriate
        ///     mute state for the new panel.
        /// </remarks>
        protected internal override void OnPanelChanged()
        {
            // Highlighting is muted whenever the view is not in panel 0.
            _highlightFilter.Muted = PanelIndex != 0;
            base.OnPanelChanged();
        }
        #endregion Page Event Handling

        #region Private - Methods

        /// <summary>
        ///     Initiates a progressive quick filter analysis on the current data source using the specified filter
        ///     parameters.
        /// </summary>
        /// <remarks>
        ///     This method starts an asynchronous filtering operation within the document page context.
        ///     Any previously running filter task is canceled before starting the new one. Progress and completion are
        ///     reported through callbacks.
        /// </remarks>
        private void StartQuickFilterProgressive()
        {
            // The previous task is cancelled and the queue emptied before new parameters are
            // built, so no stale packets reach the receiver.
            TaskFilterData = null;

            _rowPacketQueue.Reset();
            DocumentView.DataView.ResetView();

            // Prepare parameters
            var paramFilter = new ProgressiveQuickFilterParams
                              {
                                  Source = DocumentView.DataView.Source,
                                  Filter = _filterExpression,
                                  MatchAll = _filterMatchAll,
                                  Invert = _filterInvert,
                                  Target = _rowPacketQueue,
                                  CallbackRowUpdate = AsyncDataReceived
                              };

            // Start Execution
            _pumpPending = false;
            // If DocumentPage is null, no task starts and TaskFilterData stays null.
            TaskFilterData = DocumentPage?.
                             Processor.
                             Start<ProgressiveQuickFilterAction, ProgressiveQuickFilterParams, ProgressiveLoadResult>(
                             paramFilter, AsyncQuickFilterProgressiveComplete);

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        /// <summary>
        ///     Stops the progressive quick filter operation and resets the associated view to its default state.
        /// </summary>
        /// <remarks>
        ///     Call this method to terminate the quick filter process and return the document view to its
        ///     unfiltered state. This method also updates the document container and page status indicators.
        /// </remarks>
        private void StopQuickFilterProgressive()
        {
            TaskFilterData = null;
            _timerUpdate.IsEnabled = false;

            _rowPacketQueue.Reset();
            // The data view is reset so the grid shows no rows from the cancelled filter.
            DocumentView.DataView.ResetView();

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        #region Async Update Results

        /// <summary>
        ///     Queues a request to update the display with newly received data if an update is not already pending.
        /// </summary>
        /// <remarks>
        ///     This method schedules the display update on the UI thread with a specified priority. If an
        ///     update is already pending, no additional request is queued. This method is typically used to ensure that
        ///     display updates do not overwhelm the UI thread when multiple data events occur in quick succession.
        /// </remarks>
        /// <param name="tracker">
        ///     The tracker instance associated with the data received. This is used to correlate the data event with the
        ///     correct update request.
        /// </param>
        private void AsyncDataReceived(ITracker tracker)
        {
            // Callbacks may arrive much faster than the UI can draw. Only one dispatcher pump is
            // queued at a time and it drains everything queued so far.
            if (_pumpPending)
            {
                return;
            }

            _pumpPending = true;
            // Background priority lets input and rendering run before queued rows are applied.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action<ITracker>)SyncDataReceived, tracker);
        }

        /// <summary>
        ///     Processes the results of an asynchronous data retrieval operation and updates the UI accordingly.
        /// </summary>
        /// <remarks>
        ///     This method must be called on the UI thread. It processes queued row updates and ensures that
        ///     any remaining data is retrieved in a batched manner to maintain UI responsiveness. If the tracker does not
        ///     match the expected instance, the method returns without performing any updates.
        /// </remarks>
        /// <param name="tracker">
        ///     The tracker instance representing the asynchronous data retrieval operation associated with this update.
        ///     Used to verify that the result corresponds to the expected operation.
        /// </param>
        private void SyncDataReceived(ITracker tracker)
        {
            // Stale pumps from a cancelled or replaced task are discarded here, only releasing the
            // pending flag.
            if (!ReferenceEquals(_taskFilterData, tracker))
            {
                _pumpPending = false;
                return;
            }

            // This is read before processing, so auto-size runs only when the first batch of rows
            // appears.
            var firstRow = DocumentView.DataView.Rows.Count == 0;

            try
            {
                // The flag is cleared before draining, so a new callback during processing can
                // queue another pump.
                _pumpPending = false;
                // Notifications are held while rows are added and released once in finally, even
                // if processing throws.
                HoldNotify();

                // Process the queue
                if (_rowReceiver.ProcessQueue(_rowPacketQueue, TimeSpan.FromMilliseconds(85)))
                {
                    // There are rows remaining, and we have not started a results pump.
                    if (!_pumpPending)
                    {
                        _pumpPending = true;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action<ITracker>)SyncDataReceived, tracker);
                    }
                }
            }
            finally
            {
                // Push out an update event
                ReleaseNotify();
            }

            if (firstRow)
            {
                RefreshAutoSize(false, false);
            }

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        #endregion Async Update Results

        #region Async Completion

        /// <summary>
        ///     Handles the completion of an asynchronous quick filter progressive operation and marshals the result back
        ///     to the UI thread.
        /// </summary>
        /// <remarks>
        ///     This method is typically invoked on a background thread and uses the application's
        ///     dispatcher to ensure the completion logic runs on the UI thread. The method is not intended to be called
        ///     directly by user code.
        /// </remarks>
        /// <param name="tracker">
        ///     The tracker representing the completed quick filter progressive operation.
        /// </param>
        private void AsyncQuickFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
        {
            // Completion arrives off the UI thread and is marshalled with normal priority, so it
            // can run ahead of queued Background pumps.
            Application.Current.Dispatcher.BeginInvoke((Action<ITracker<ProgressiveLoadResult>>)SyncQuickFilterProgressiveComplete, tracker);
        }

        /// <summary>
        ///     Handles the completion of a progressive quick filter operation and updates the view and user interface
        ///     accordingly.
        /// </summary>
        /// <remarks>
        ///     Call this method after a progressive quick filter operation has completed to finalize
        ///     processing of filtered rows and ensure the UI reflects the latest state. This method updates internal
        ///     state, processes any remaining rows, and triggers UI refresh as needed.
        /// </remarks>
        /// <param name="tracker">
        ///     The tracker representing the completed progressive load operation and containing its result.
        /// </param>
        private void SyncQuickFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
        {
            // Completion from a superseded task is ignored so it cannot alter the new task's
            // results.
            if (!ReferenceEquals(_taskFilterData, tracker))
            {
                return;
            }

            // The tracker is cleared before the final drain. Pending pumps for this task then fail
            // their check and do nothing.
            TaskFilterData = null;
            _pumpPending = false;

            try
            {
                HoldNotify();

                // Process any remaining rows
                // ReSharper disable once UnusedVariable
                var result = tracker.Result;
                // A null time limit drains the whole queue in one pass, so no rows are left behind
                // once the task completes.
                _rowReceiver.ProcessQueue(_rowPacketQueue, null);
            }
            finally
            {
                // Push out an update event
                ReleaseNotify();
            }

            // Disable the time
            _timerUpdate.IsEnabled = false;

            // Refresh the view
            RefreshAutoSize(false, true);

            // Update all status
            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();

            AppEnvironment.StartMemoryCleanup();
        }

        #endregion Async Completion

        #region Naming

        /// <summary>
        ///     Updates the document's description based on the current filter expression and inversion state.
        /// </summary>
        /// <remarks>
        ///     If the filter expression is empty, the description is set to indicate that no filter is
        ///     applied. Otherwise, the description reflects the current filter and whether the filter is inverted. This
        ///     method should be called after changing the filter expression or its inversion state to ensure the
        ///     description remains accurate.
        /// </remarks>
        private void UpdateDescription()
        {
            if (string.IsNullOrEmpty(_filterExpression))
            {
                DocumentView.Description = "Empty - no filter";
                return;
            }

            // For example, with invert on and expression abc, the text reads: Filtered by NOT
            // 'abc'.
            DocumentView.Description = "Filtered by" + (_filterInvert ? " NOT" : string.Empty) + $" '{_filterExpression}'";
        }

        #endregion Naming

        #endregion Private - Methods
    }
}
