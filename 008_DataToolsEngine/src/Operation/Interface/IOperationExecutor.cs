/*
 * Runs an operation under a task monitor and exposes its name, source and target locations,
 * whether it is running, and its tracker.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;

namespace DataTools.Engine.Operation.Interface
{
    public interface IOperationExecutor
    {
        string Name { get; }
        string SourceLocation { get; }
        string TargetName { get; }
        string TargetLocation { get; }
        void Execute(ITaskMonitor monitor);
        bool IsExecuting();
        DataCleanTracker Tracker { get; }
    }
}
