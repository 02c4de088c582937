// Replacement for the framework's queued task contract (WelmeLio.Core); called members only.
namespace WelmeLio.Core.Architecture.Threading
{
    /// <summary>The worker a task runs on.</summary>
    public interface ITaskExecutor
    {
    }
}
