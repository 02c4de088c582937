using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface
{
    /// <summary>
    /// What a running clean task reports to: its start, rows and errors counted, messages, and
    /// its result at the end. Running turns false when the task is cancelled.
    /// </summary>
    public interface ITaskMonitor
    {
        Boolean Running { get; }

        ActionState.Status Status { get; }

        Int32 RowCount { get; }

        Int32 ErrorCount { get; }

        DateTime LastChange { get; }

        void Initialise();

        void UpdateMessage(String message);

        void IncRowCount();

        void IncErrorCount();

        void Complete(ResultBase result);

        void Cancel();

        Boolean IsActive();
    }
}
