// Replacement for the framework's queued task contract (WelmeLio.Core); called members only.
namespace WelmeLio.Core.Architecture.Threading
{
    /// <summary>Queues tasks and runs them on its executors.</summary>
    public interface ITaskManager
    {
    }
}
