/*
 * A threading task that wraps an analysis action and reports completion.
 */
using WelmeLio.Core.Architecture.Threading;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface
{
    public interface IAnalysisTask : ITask
    {
        object Action { get; }

        bool IsCompleted();
    }
}
