/*
 * Runs a progressive search and streams its matching rows into a grid view without blocking the UI
 * thread. A search resets the shared row queue and the view, then starts a background action. That
 * action writes row packets into the queue and signals each update. Signals are merged into one
 * Background-priority pump at a time, which drains the queue for a bounded slice and re-schedules
 * itself while work remains. Completion drains the rest, redraws and autosizes. The current
 * tracker identifies the live search: replacing it cancels the old one, and callbacks carrying any
 * other tracker are dropped by reference comparison.
 */
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.Constant;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Windows;
using System.Windows.Threading;
using DataEdit.Engine.Actions.AsyncView;
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
    public class ViewConstructModel : ViewBaseModel<DocumentViewConstruct>
    {
        #region Data
        /// <summary>
        /// Tracker of the running search; only callbacks holding this exact instance are acted on.
        /// </summary>
        private ITracker _taskFilterData;
        /// <summary>
        /// Filled by the background search action and drained on the UI thread by the pumps below.
        /// </summary>
        private readonly RowPacketQueue _rowPacketQueue;
        private readonly RowReceiver _rowReceiver;
        /// <summary>
        /// True while a SyncDataReceived call is queued on the dispatcher, so many update signals
        /// collapse into a single pump.
        /// </summary>
        private bool _pumpPending;
        private readonly IDataEditResourceService _sharedResource;
        #endregion

        public ViewConstructModel(IPageDocument document, DocumentViewConstruct viewCurrent) : base(document, viewCurrent)
        {
            _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            _rowPacketQueue = new RowPacketQueue();
            _rowReceiver = new RowReceiver(DocumentView.DataView);
            ActivityPanels.Add(new PanelDataViewConstructModel(this));

            EnvironmentHelper.InDesignMode();

            UpdateDescription();
        }

        protected override void DisposeObject()
        {
            TaskFilterData = null;
            base.DisposeObject();
        }

        #region Data Members

        public override DataViewType ViewType
        {
            get { return DataViewType.Construct; }
        }

        public ITracker TaskFilterData
        {
            get { return _taskFilterData; }
            private set
            {
                // Assigning a different tracker cancels the previous one first, so setting null
                // stops a running search. Assigning the same instance does nothing and raises no
                // change notification.
                if (!Equals(_taskFilterData,value))
                { 
                    if (_taskFilterData != null)
                    {
                        _taskFilterData.Cancel();
                        _taskFilterData = null;
                    }

                    _taskFilterData=value;

                    RaisePropertyChanged("TaskFilterData");
                }
            }
        }

        #endregion
        #region Search

        public void StartLoad_Search(ICellSource source, ProcessorOperationCell_Base cellProcessor, CellRect bounds)
        {
            StartSearchProgressive(source, cellProcessor, bounds);
        }
        #endregion

        protected internal override void OnNameChanged()
        {
            UpdateDescription();

            base.OnNameChanged();
        }

        public override void Initialise(DataEdit.Engine.Document.DocumentViewRecord.ViewSet.ViewSetRecordShared viewRecord)
        {
            ViewRecord_ApplyRecord(viewRecord);
        }

        public override DataEdit.Engine.Document.DocumentViewRecord.ViewSet.ViewSetRecordShared GetRecord()
        {
            var viewRecord = new DataEdit.Engine.Document.DocumentViewRecord.ViewSet.ViewSetRecordShared();
            return ViewRecord_ApplyPresenter(viewRecord);
        }

        protected override void OnAsyncAction(bool active)
        {
            base.OnAsyncAction(active);
        }

        #region Progressive search

        private void StartSearchProgressive(ICellSource source, ProcessorOperationCell_Base cellProcessor, CellRect bounds)
        {
            // Cancels any running search through the setter, then empties the queue and the view
            // rows so the new search starts from an empty grid.
            TaskFilterData = null;
            _rowPacketQueue.Reset();

            // Clear view rows
            DocumentView.DataView.ResetView();

            var search = new ProgressiveSearchParams
            {
                Source       = source,
                Target       = _rowPacketQueue,
                CallbackRowUpdate = AsyncDataReceived,
                CellProcessor = cellProcessor,
                Bounds       = bounds
            };
            
            // Cleared before the new tracker is set so a pump still queued for the cancelled
            // search cannot suppress the first pump of this one.
            _pumpPending = false;
            // The returned tracker becomes the identity of this search. The action reports rows
            // through AsyncDataReceived and completion through AsyncProgressiveLoadComplete.
            TaskFilterData = DocumentPage?.Processor.Start<ProgressiveSearchAction, ProgressiveSearchParams, DataEdit.Engine.Actions.AsyncView.Shared.ProgressiveLoadResult>(search, AsyncProgressiveLoadComplete);

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        private void StopLoadProgressive()
        {
            TaskFilterData = null;
            _rowPacketQueue.Reset();
        }

        private void AsyncDataReceived(ITracker tracker)
        {
            // A pump is already queued and will drain every packet that has arrived by the time it
            // runs, so this signal needs no pump of its own.
            if (_pumpPending)
                return;

            _pumpPending = true;

            // data will hold notifications until sync receiver releases them
            // try to make sure pump happens before control renders next frame
            // because final draw is faster than drip feed draws
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action<ITracker>) SyncDataReceived, tracker);
        }

        private void SyncDataReceived(ITracker tracker)
        {
            // Callbacks from a cancelled or already completed search no longer match the current
            // tracker and are dropped; they only release the pending flag.
            if (!ReferenceEquals(_taskFilterData,tracker))
            {
                _pumpPending = false;
                return;
            }

            // Captured before draining so columns are autosized only after the first batch of rows
            // lands in an empty grid.
            var empty = base.DocumentView.DataView.Rows.Count == 0;

            try
            {
                // Cleared before draining so a signal arriving during this pump can queue the next
                // one.
                _pumpPending = false;
                HoldNotify();

                // can re-queue if flat out processsing
                if (_rowReceiver.ProcessQueue(_rowPacketQueue, TimeSpan.FromMilliseconds(85)))
                {
                    // A true result from the 85 ms bounded drain means packets remain. The pump
                    // re-queues itself at Background priority, unless a signal already did, so
                    // rendering can happen between slices.
                    if (!_pumpPending)
                    {
                        _pumpPending = true;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action<ITracker>)SyncDataReceived, tracker);
                    }
                }
            }
            finally
            {
                // In finally so held notifications are released even if draining throws.
                ReleaseNotify();
            }

            if (empty)
                RefreshAutoSize(false, false);

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
        }

        private void AsyncProgressiveLoadComplete(ITracker<DataEdit.Engine.Actions.AsyncView.Shared.ProgressiveLoadResult> tracker)
        {
            // Uses the default Normal priority, so completion runs ahead of any pumps still queued
            // at Background priority.
            Application.Current.Dispatcher.BeginInvoke((Action<ITracker<DataEdit.Engine.Actions.AsyncView.Shared.ProgressiveLoadResult>>)SyncProgressiveLoadComplete, tracker);
        }

        private void SyncProgressiveLoadComplete(ITracker<DataEdit.Engine.Actions.AsyncView.Shared.ProgressiveLoadResult> tracker)
        {
            // Ignores completion of a search that has been replaced or cancelled.
            if (!ReferenceEquals(_taskFilterData, tracker))
                return;

            // Clearing the tracker makes any still-queued pumps see a mismatch and exit. The
            // setter also calls Cancel on this finished tracker.
            TaskFilterData = null;
            _pumpPending = false;

            try
            {
                HoldNotify();

                var result = tracker.Result;
                
                // pump any final packets
                _rowReceiver.ProcessQueue(_rowPacketQueue);

                // full redraw
                RedrawAll();
            }
            finally
            {
                ReleaseNotify();
            }

            RefreshAutoSize(false, true);

            DocumentContainer.UpdateStatus();
            DocumentPage.UpdateStatus();
            base.AppEnvironment.StartMemoryCleanup();
        }
        #endregion

        private void UpdateDescription()
        {
            // The description is always this fixed text, whether called from the constructor or
            // after a name change.
            DocumentView.Description = "<Unnamed>";
        }
    }
}
