/*
 * Analysis work that returns a result and can poll funcRunning to decide whether to go on.
 */
using System;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface
{
    public interface IAnalysisAction<TResult>
    {
        TResult Execute(Func<bool> funcRunning);
    }
}
