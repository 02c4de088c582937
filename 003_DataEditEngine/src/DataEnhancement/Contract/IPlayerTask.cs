using WelmeLio.Core.Architecture.Threading;

namespace DataEdit.Engine.DataEnhancement.Contract
{
    /// <summary>
    /// A worker task of the data enhancement orchestrator.
    /// </summary>
    public interface IPlayerTask : ITask
    {
        /// <summary>
        /// True while the task is still fetching rows.
        /// </summary>
        bool IsExecuting();
    }
}
