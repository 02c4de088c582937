using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using WelmeLio.Core.Architecture.Threading;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface
{
    /// <summary>A task the JobExecuteManager runs: what it writes, and the tracker it reports to.</summary>
    public interface IDataCleanTask : ITask
    {
        String Name { get; }

        String SourceLocation { get; }

        String TargetName { get; }

        String TargetLocation { get; }

        DataCleanTracker Tracker { get; }

        Boolean IsExecuting();
    }
}
