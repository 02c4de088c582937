/*
 * View model for the construction grid that runs a progressive search in the background and pours
 * its result rows into the document's data view on the UI thread. A search clears the data view
 * and row queue, then starts a search action that writes row packets into the queue and reports
 * progress and completion through callbacks on a worker thread. Progress callbacks schedule at
 * most one background pump at a time, and each pump drains the queue in time-limited slices,
 * rescheduling itself while rows remain. The running search's tracker is the shared identity
 * check: pumps and completions for any other tracker are ignored. Completion drains what is left,
 * redraws and resizes the columns.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.AsyncView.Shared;
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.Shared;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityView;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;
using DataEdit.WPFGUI.Contract;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.Visuals.Icons.Micron;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataEdit.Engine.Document.Files.File;
using DataEdit.WPFGUI.ViewWindow.Main.Behaviour;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityTranspose;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Live;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support;
using WelmeLio.Core.WPFGUI.Visuals.Images.Service.Schema;
using WelmeLio.Core.WPFGUI.WPF.Common.Source;
using ViewManual = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.ViewManual;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView;

using ViewConstruction = DataEdit.Engine.Document.DocumentView.DocumentViewConstruct;

public class ViewConstructModel : ViewBaseModel<ViewConstruction>
{
    private ITracker? _taskFilterData;

    /// <summary>
    /// The current search; replacing it with a different tracker, or with null, cancels the old one
    /// first, while assigning the same tracker again cancels nothing.
    /// </summary>
    public ITracker? TaskFilterData
    {
        get => _taskFilterData;
        private set
        {
            if(!Equals(_taskFilterData, value)) 
            {
                if(_taskFilterData != null)
                {
                    _taskFilterData.Cancel();
                    _taskFilterData = null;
                }
                
                _taskFilterData = value;
                _ = _taskFilterData;
                RaisePropertyChanged(nameof(TaskFilterData));
            }
        }
    }
    
    /// <summary>
    /// Filled by the search action as its target and drained on the UI thread by the row receiver.
    /// </summary>
    private readonly RowPacketQueue _rowPacketQueue = new RowPacketQueue();
    private readonly RowReceiver _rowReceiver;
    /// <summary>
    /// True while a pump is queued on the dispatcher, which stops each progress callback from
    /// queueing another one.
    /// </summary>
    private bool _pumpPending = false;
    private readonly IDataEditResourceService _sharedResource = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();

    public ViewConstructModel(ZoneBase modelZone, IPageDocument document, ViewConstruction viewCurrent) 
        : base(modelZone, document, viewCurrent)
    {
        // The receiver writes the drained rows into this document view's data view.
        _rowReceiver = new RowReceiver(DocumentView.DataView);
        ActivityPanels.Add(new PanelDataViewConstructModel(Zone, this));
        BaseCoreViewModel.InDesignMode();
        UpdateDescription();
    }

    protected override void DisposeObject()
    {
        // Setting the tracker to null cancels a search that is still running before the view model
        // is disposed.
        TaskFilterData = null;
        base.DisposeObject();
    }

    public override DataViewType ViewType => DataViewType.Construction;

    public void StartLoad_Search(ICellSource source, ProcessorOperationCell_Base cellProcessor, CellRect bounds)
    {
        StartSearchProgressive(source, cellProcessor, bounds);
    }

    protected internal override void OnNameChanged()
    {
        UpdateDescription();
        base.OnNameChanged();
    }

    public override void Initialise(ViewSetRecordShared viewRecord)
    {
        ViewRecord_ApplyRecord(viewRecord);
    }

    public override ViewSetRecordShared GetRecord()
    {
        return ViewRecord_ApplyPresenter(new ViewSetRecordShared());
    }

    protected override void OnAsyncAction(bool active)
    {
        base.OnAsyncAction(active);
    }
    
    private void StartSearchProgressive(ICellSource source, ProcessorOperationCell_Base cellProcessor, CellRect bounds)
    {
        // The old search is cancelled before the queue and view are cleared, so none of its rows
        // land in the new result.
        TaskFilterData = null;
        _rowPacketQueue.Reset();
        
        DocumentView.DataView.ResetView();
        ProgressiveSearchParams parameters = new ProgressiveSearchParams()
        {
            Source = source,
            Target = _rowPacketQueue,
            CallbackRowUpdate = AsyncDataReceived,
            CellProcessor = cellProcessor,
            Bounds = bounds
        };
        // A pump still queued for an older search will find a stale tracker and only clear the
        // flag; clearing it here lets the new search's first callback queue its own pump without
        // waiting for that.
        _pumpPending = false;
        // The returned tracker becomes the identity that every later callback is checked against;
        // without a document page it stays null and all callbacks are ignored.
        TaskFilterData = DocumentPage?.Processor.Start<ProgressiveSearchAction, ProgressiveSearchParams, ProgressiveLoadResult>(parameters, AsyncProgressiveLoadComplete);
        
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
        if (_pumpPending) return;
        _pumpPending = true;

        // Background priority lets input and rendering run before rows are added, and the captured
        // tracker identifies which search asked for the pump.
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => SyncDataReceived(tracker)));
    }

    private void SyncDataReceived(ITracker? tracker)
    {
        // A pump queued by a search that has since been replaced or cancelled only releases the
        // pending flag.
        if (!Equals(tracker, _taskFilterData))
        {
            _pumpPending = false;
            return;
        }

        // Columns are resized once, when the first rows arrive in an empty view, not on every
        // pump.
        bool wasEmpty = DocumentView.DataView.Rows.Count == 0;
        try
        {
            _pumpPending = false;
            // Notifications are held for the whole batch and always released in the finally block,
            // even when processing throws.
            HoldNotify();
            // Each pump works for up to 85 ms. A true result makes it queue another pump, unless a
            // progress callback already queued one while the flag was clear.
            if (_rowReceiver.ProcessQueue(_rowPacketQueue, TimeSpan.FromMilliseconds(85)) && !_pumpPending)
            {
                _pumpPending = true;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() => SyncDataReceived(tracker)));
            }
        }
        finally
        {
            ReleaseNotify();
        }
        
        if (wasEmpty)
            RefreshAutoSize(false, false);
        DocumentContainer.UpdateStatus();
        DocumentPage.UpdateStatus();
    }
    
    private void AsyncProgressiveLoadComplete(ITracker<ProgressiveLoadResult>? tracker)
    {
        // Queued at the dispatcher's default priority, which is higher than Background, so
        // completion can run ahead of pumps still waiting.
        Application.Current.Dispatcher.BeginInvoke((Action)(() => SyncProgressiveLoadComplete(tracker)));
    }
    
    private void SyncProgressiveLoadComplete(ITracker<ProgressiveLoadResult>? tracker)
    {
        if (!Equals(tracker, _taskFilterData))
            return;

        // Clearing the tracker makes any pump still queued for this search drop out on its
        // identity check.
        TaskFilterData = null;
        _pumpPending = false;
        
        try
        {
            HoldNotify();
            _ = tracker!.Result;
            // No time limit is passed here, unlike the pump's 85 ms slice, so the rest of the
            // queue is handled in this call before the redraw.
            _rowReceiver.ProcessQueue(_rowPacketQueue, null);
            RedrawAll();
        }
        finally
        {
            ReleaseNotify();
        }

        RefreshAutoSize(false, true);
        DocumentContainer.UpdateStatus();
        DocumentPage.UpdateStatus();
        AppEnvironment.StartMemoryCleanup();
    }

    private void UpdateDescription()
    {
        DocumentView!.Description = "<Unnamed>";
    }
}
