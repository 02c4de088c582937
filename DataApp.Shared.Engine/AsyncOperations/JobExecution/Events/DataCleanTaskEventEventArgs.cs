/*
 * Event data for a clean task that is starting or completing; JobExecuteManager.Run raises both
 * events, each with a new instance.
 */
using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Events
{
    /// <summary>A task of the JobExecuteManager starting or completing.</summary>
    public class DataCleanTaskEventEventArgs : EventArgs
    {
        public DataCleanTaskEventEventArgs(IDataCleanTask task)
        {
            Task = task;
        }

        public IDataCleanTask Task { get; }

        /// <summary>
        /// Read from the task on each access, not stored here.
        /// </summary>
        public DataCleanTracker Tracker => Task.Tracker;
    }
}
