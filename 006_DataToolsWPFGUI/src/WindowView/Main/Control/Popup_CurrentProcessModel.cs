/*
 * Tracks operations queued on a JobExecuteManager for a status popup. ProcessOperation wraps an
 * executor in an OperationHandle, adds it to the handle collection, queues it, starts the manager
 * and refreshes the counts. CheckStatus refills one shared StatusReport from the handles and
 * copies its tallies into bindable counters. ActiveCount is null when nothing is pending or
 * running, and IsProcessing, the popup's open state and the stop command's availability all follow
 * from it. Nothing here polls, so counts change only when CheckStatus is called, directly or after
 * a command.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataTools.Engine.Operation.Interface;
using DataTools.WPFGUI.Model;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Helper;
using System.Windows.Input;

namespace DataTools.WPFGUI.WindowView.Main.Control
{
	public class Popup_CurrentProcessModel
		: NotificationObject
	{

		public Popup_CurrentProcessModel(JobExecuteManager jobProcessor)
		{
			_jobProcessor = jobProcessor;
		}

		private readonly JobExecuteManager _jobProcessor;
		private readonly OperationHandleCollection _handleCollection = new OperationHandleCollection();
		/// <summary>
		/// This single report is reused across calls and reset at the start of each CheckStatus.
		/// </summary>
		private readonly StatusReport _statusReport = new StatusReport();

		public OperationHandleCollection Handles => _handleCollection;
		/// <summary>
		/// HaveHandles is computed, so the code raises its notification by hand after adds, purges
		/// and count changes.
		/// </summary>
		public bool HaveHandles => _handleCollection.Count > 0;

		private bool _isOpen;
		public bool IsOpen { get => _isOpen; set => SetAndNotify(ref _isOpen, value, nameof(IsOpen)); }

		/// <summary>
		/// This is true exactly when ActiveCount has a value.
		/// </summary>
		public InvertableBool IsProcessing => (InvertableBool)(_activeCount != null);

		private int? _activeCount;
		public int? ActiveCount
		{
			get => _activeCount;
			private set
			{
				if(SetAndNotify(ref _activeCount, value, nameof(ActiveCount)))
				{
					RaisePropertyChanged(nameof(IsProcessing));
				}
			}
		}

		private int _runningCount;
		public int RunningCount
		{
			get => _runningCount;
			private set => SetAndNotify(ref _runningCount, value, nameof(RunningCount));
		}

		private int _pendingCount;
		public int PendingCount
		{
			get => _pendingCount;
			private set => SetAndNotify(ref _pendingCount, value, nameof(PendingCount));
		}

		private int _completeCount;
		public int CompleteCount
		{
			get => _completeCount;
			private set => SetAndNotify(ref _completeCount, value, nameof(CompleteCount));
		}

		private int _erroredCount;
		public int ErroredCount
		{
			get => _erroredCount;
			private set => SetAndNotify(ref _erroredCount, value, nameof(ErroredCount));
		}

		public DataCleanTracker ProcessOperation(IOperationExecutor operationExecutor, string sourceName)
		{
			OperationHandle operationHandle = new OperationHandle(operationExecutor);
			_handleCollection.Add(operationHandle);
			// The tracker returned by queuing is handed back to the caller; this model keeps only
			// the handle.
			DataCleanTracker dataCleanTracker = operationHandle.QueueTask(_jobProcessor);

			if (_handleCollection.Count > 0)
			{
				_jobProcessor.StartProcessing(null);
				CheckStatus();
				// The popup opens when work is pending or running after the check, and is set
				// closed otherwise.
				IsOpen = (bool)IsProcessing;
			}

			RaisePropertyChanged(nameof(HaveHandles));

			return dataCleanTracker;
		}

		public void CheckStatus()
		{
			// The count is cached so HaveHandles is re-raised only if the collection's own
			// CheckStatus changes its size.
			int cachedCount = _handleCollection.Count;
			_statusReport.Reset();

			// With no handles the collection scan is skipped and the report keeps only what Reset
			// left.
			if (_handleCollection.Count > 0)
			{
				_handleCollection.CheckStatus(_statusReport);
			}

			RunningCount = _statusReport.RunningCount;
			// The pending figure includes running work: with 2 pending and 1 running, PendingCount
			// is 3, RunningCount 1 and ActiveCount 3.
			PendingCount = _statusReport.PendingCount + _statusReport.RunningCount;

			CompleteCount = _statusReport.CompleteCount;
			ErroredCount = _statusReport.ErroredCount;


			// With no pending or running work, ActiveCount becomes null, which turns IsProcessing
			// off.
			if (_statusReport.PendingCount > 0 || _statusReport.RunningCount > 0)
			{
				ActiveCount = _statusReport.PendingCount + _statusReport.RunningCount;
			}
			else
			{
				ActiveCount = null;
			}

			if (_handleCollection.Count != cachedCount)
			{
				RaisePropertyChanged(nameof(HaveHandles));
			}
		}

		#region Commands

		#region Process Stop
		private RelayCommand _cmdProcessStop;
		/// <summary>
		/// The command is created on first access and can execute only while IsProcessing is true.
		/// </summary>
		public RelayCommand CommandProcessStop => _cmdProcessStop ?? (_cmdProcessStop = new RelayCommand(ActionProcessStop, ActionCanProcessStop));
		private void ActionProcessStop(object objParam)
		{
			// Cancellation goes through the job processor, and the following CheckStatus refreshes
			// the counters afterwards.
			_handleCollection.CancelProcess(_jobProcessor);
			CheckStatus();
		}

		private bool ActionCanProcessStop(object objParams)
		{
			return (bool)IsProcessing;
		}
		#endregion

		#region Process Clear Complete
		private RelayCommand _cmdClearComplete;
		public ICommand CommandClearComplete => _cmdClearComplete ?? (_cmdClearComplete = new RelayCommand(ActionClearComplete, CanClearComplete));
		private void ActionClearComplete(object objParams)
		{
			_handleCollection.PurgeComplete();
			RaisePropertyChanged(nameof(HaveHandles));
			CheckStatus();
		}

		private bool CanClearComplete(object objParams)
		{
			// This is enabled whenever any handle exists, not only when completed ones do.
			return _handleCollection.Count > 0;
		}
		#endregion

		#region Process Clear Errored
		private RelayCommand _cmdClearErrored;
		public ICommand CommandClearErrored => _cmdClearErrored ?? (_cmdClearErrored = new RelayCommand(ActionClearErrored, CanClearErrored));

		private void ActionClearErrored(object objParams)
		{
			_handleCollection.PurgeErrored();
			// The counters and HaveHandles update through CheckStatus comparing the count before
			// and after its own scan.
			CheckStatus();
		}

		private bool CanClearErrored(object objParams)
		{
			return _handleCollection.Count > 0;
		}
		#endregion

		#endregion
	}
}
