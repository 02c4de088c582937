using System;
using System.Threading;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared
{
    /// <summary>
    /// The tracker of one clean task, and the monitor the task reports to. Its message at the end
    /// is the error of a failed task, or how many rows were processed.
    /// </summary>
    public class DataCleanTracker : TrackerBase, ITaskMonitor
    {
        private Int32 _rowCount;
        private Int32 _errorCount;

        public Int32 RowCount => Volatile.Read(ref _rowCount);

        public Int32 ErrorCount => Volatile.Read(ref _errorCount);

        public ResultBase Result { get; private set; }

        /// <summary>The task's message as it stands (GetStatusMessage).</summary>
        public String Message => GetStatusMessage();

        public void Initialise()
        {
            MarkStarted();
        }

        public void IncRowCount()
        {
            Interlocked.Increment(ref _rowCount);
            Touch();
        }

        public void IncErrorCount()
        {
            Interlocked.Increment(ref _errorCount);
            Touch();
        }

        /// <summary>
        /// Ends the task: Failed with an error result, Cancelled when it was cancelled, else
        /// Succeeded (SucceededWithIssues when errors were counted).
        /// </summary>
        public void Complete(ResultBase result)
        {
            Result = result;
            if (result is ResultError error)
            {
                UpdateMessage(error.Error.Message);
                MarkFinished(ActionState.Status.Failed);
                return;
            }
            if (!IsCancelled() && Status != ActionState.Status.Failed)
            {
                UpdateMessage(ErrorCount > 0 ? String.Format("Processed {0} rows with {1} errors", RowCount, ErrorCount) : String.Format("Processed {0} rows", RowCount));
            }
            MarkFinished(ErrorCount > 0 ? ActionState.Status.SucceededWithIssues : ActionState.Status.Succeeded);
        }

        /// <summary>Ends a task that is not run at all.</summary>
        public void Skip(String message)
        {
            UpdateMessage(message);
            MarkFinished(ActionState.Status.Skipped);
        }

        public override String GetStatusMessage()
        {
            if (Status == ActionState.Status.Cancelled)
            {
                return "Cancelled";
            }
            return base.GetStatusMessage();
        }
    }
}
