/*
 * Starts analysis actions with a completion callback that receives a tracker, and cancels or
 * queries running actions by their type.
 */
using System;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface
{
    public interface IAnalysisManager
    {
        bool Enabled { get; set; }

        IAnalysisTracker<TResult> StartAction<TResult>(IAnalysisAction<TResult> action, Action<IAnalysisTracker<TResult>> actComplete);
        
        void CancelAction(Type typeTask);
        bool IsActionRunning(Type typeTask);
    }
}
