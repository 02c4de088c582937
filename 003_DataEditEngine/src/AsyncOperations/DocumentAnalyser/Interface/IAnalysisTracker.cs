/*
 * Handle for a started analysis that exposes its error, cancellation and activity, and in the
 * generic form a typed result.
 */
using System;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface
{
    public interface IAnalysisTracker
    {
        Exception Error { get; }

        void Cancel();
        bool IsActive();
    }

    public interface IAnalysisTracker<TResult> : IAnalysisTracker
    {
        TResult Result { get; }
    }
}
