/*
 * Holds the operation handles shown in the job list and summarises them. CheckStatus polls each
 * handle and tallies pending, running, complete and errored counts into a StatusReport and the
 * bound count properties. It also moves completed handles whose state just changed to the end of
 * the list. ActiveCount stays null when nothing is pending or running, and IsProcessing and the
 * overall Status read from it and the counts. PurgeComplete and PurgeErrored remove handles by
 * outcome, and CancelProcess cancels each unfinished handle through the job manager.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using static WelmeLio.Core.Architecture.AsyncWorker.ActionState;

namespace DataTools.WPFGUI.Model
{
    public class OperationHandleCollection : BoundCollection<OperationHandle>
    {
        private int? _activeCount;
        private int _runningCount;
        private int _pendingCount;
        private int _completeCount;
        private int _erroredCount;

        internal OperationHandleCollection()
        {
        }


        public bool HaveHandles
        {
            get
            {
                if (Count > 0)
                    return true;
                else
                    return false;
            }
        }


        /// <summary>
        /// Running wins over pending, and pending over errored; an empty list reads as Complete.
        /// The counts come from the last CheckStatus, not from a new scan.
        /// </summary>
        public Status Status
        {
            get
            {
                if (Count == 0)
                    return Status.Complete;
                else if (_runningCount > 0)
                    return Status.Processing;
                else if (_pendingCount > 0)
                    return Status.Pending;
                else if (_erroredCount > 0)
                    return Status.Errored;
                else
                    return Status.Complete;
            }
        }


        /// <summary>
        /// Set exactly when ActiveCount has a value.
        /// </summary>
        public InvertableBool IsProcessing
        {
            get
            {
                return _activeCount.HasValue;
            }
        }

        public int? ActiveCount
        {
            get { return _activeCount; }
            // IsProcessing and Status are raised with it because both read this value or the
            // counts set just before it.
            private set
            {
                if (SetAndNotify(ref _activeCount, value))
                {
                    RaisePropertyChanged(nameof(IsProcessing));
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }

        public int RunningCount
        {
            get { return _runningCount; }
            private set { SetAndNotify(ref _runningCount, value); }
        }
        public int PendingCount
        {
            get { return _pendingCount; }
            private set { SetAndNotify(ref _pendingCount, value); }
        }

        public int CompleteCount
        {
            get { return _completeCount; }
            private set { SetAndNotify(ref _completeCount, value); }
        }

        public int ErroredCount
        {
            get { return _erroredCount; }
            private set { SetAndNotify(ref _erroredCount, value); }
        }

        public bool CheckStatus(StatusReport statusReport)
        {
            // Called from a background task to update status counts and reorganise the EntryCollection order
            // Updates are placed into StatusReport and passed back to the calling class.
            // This should be wrapped as UI thread calls.

            if (Count == 0)
            {
                // An empty list clears the report and all counts, and the null ActiveCount turns
                // IsProcessing off.
                statusReport.Reset();
                RunningCount = 0;
                PendingCount = 0;
                CompleteCount = 0;
                ErroredCount = 0;
                ActiveCount = null;
                return false;
            }

            var I = 0;
            var iMax = Count;
            var statPrev = Status;

            statusReport.Reset();

            while (I < iMax)
            {
                var item = this[I];
                bool hasChanged = item.CheckChanged(false);
                bool removeEntry = false;

                // Invalid counts as pending. Terminated counts as complete but is not moved, and
                // any other unlisted status is treated like Complete.
                switch (item.Status)
                {
                    case Status.Pending:    // Queued waiting for worker to start
                    case Status.Invalid:    // Model is in an invalid state
                        statusReport.PendingCount++;
                        break;

                    case Status.Processing:
                        statusReport.RunningCount++;
                        break;

                    case Status.Terminated:
                        statusReport.CompleteCount++;
                        break;

                    case Status.Complete:
                    default:
                        removeEntry = true;
                        statusReport.CompleteCount++;
                        break;

                    case Status.Errored:
                        statusReport.ErroredCount++;
                        break;
                }

                // If a finished entry has changed, move it to the end of the list.
                if (hasChanged && removeEntry)
                {
                    RemoveAt(I);
                    Insert(Count, item);
                    iMax--;
                }
                else
                    I++;
            }

            RunningCount = statusReport.RunningCount;
            PendingCount = statusReport.PendingCount;
            CompleteCount = statusReport.CompleteCount;
            ErroredCount = statusReport.ErroredCount;

            // Check if are there still items awaiting or being processed.
            if (statusReport.PendingCount > 0 || statusReport.RunningCount > 0)
                ActiveCount = statusReport.PendingCount + statusReport.RunningCount;
            else
                ActiveCount = null;

            return false;
        }


        public bool PurgeComplete()
        {
            // The index advances only when nothing is removed, because a removal shifts the next
            // item into I; the method returns true once the list is empty.
            int I = 0;
            while (I < Count)
            {
                if (IsSucessful(this[I].Status))
                    RemoveAt(I);
                else
                    I++;
            }

            return Count == 0;
        }

        public bool PurgeErrored()
        {
            int I = 0;
            while (I < Count)
            {
                if (IsErrored(this[I].Status))
                    RemoveAt(I);
                else
                    I++;
            }

            return Count == 0;
        }

        /// <summary>
        /// Returns true if at least one handle was cancelled.
        /// </summary>
        public bool CancelProcess(JobExecuteManager jobExecuteManager)
        {
            // Cancel active processes; the queue manager is passed in so each cancelled task is also killed there.

            int iCancelCount = 0;

            for (int I = 0; I < Count; I++)
            {
                var item = this[I];
                if (item.Cancel(jobExecuteManager))
                {
                    // Forcing the check raises Status and Message even when the tracker's
                    // LastChange has not moved.
                    item.CheckChanged(true);
                    iCancelCount++;
                }
            }

            return (iCancelCount > 0);
        }
    }
}
