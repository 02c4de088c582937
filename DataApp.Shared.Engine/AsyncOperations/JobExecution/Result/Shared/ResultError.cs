/*
 * Result for a task that threw; DataCleanTracker.Complete shows the exception's message and marks
 * the task Failed.
 */
using System;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared
{
    /// <summary>A task that ended with an exception.</summary>
    public class ResultError : ResultBase
    {
        public ResultError(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; }

        public override bool Successful => false;
    }
}
