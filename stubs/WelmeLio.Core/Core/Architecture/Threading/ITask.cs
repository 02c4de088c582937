// Replacement for the framework's queued task contract (WelmeLio.Core); called members only.
namespace WelmeLio.Core.Architecture.Threading
{
    /// <summary>A unit of work run by a task manager on one of its executors.</summary>
    public interface ITask
    {
        void Execute(ITaskManager tmManager, ITaskExecutor teExecutor);

        /// <summary>Called when the task is cancelled, whether or not it has started.</summary>
        void Abandon();
    }
}
