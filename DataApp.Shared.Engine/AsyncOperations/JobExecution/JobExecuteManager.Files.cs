using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Model;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution
{
    /// <summary>The file tasks of a Job: queued first, run together with the Cleaners by StartProcessing.</summary>
    public partial class JobExecuteManager
    {
        private readonly List<FileCleanTask> _pendingFiles = new List<FileCleanTask>();
        private Boolean _started;

        /// <summary>Queues a file task to run when StartProcessing is called.</summary>
        public void QueueTask(FileCleanTask task)
        {
            lock (_lock)
            {
                _pendingFiles.Add(task);
            }
        }

        /// <summary>
        /// Runs the queued file tasks with the Cleaners (null or empty: none). In Lite mode the
        /// tasks past LITE_MAXIMUM_TASKS are skipped.
        /// </summary>
        public void StartProcessing(DataCleanRules[] cleaners)
        {
            List<FileCleanTask> tasks;
            lock (_lock)
            {
                _started = true;
                tasks = new List<FileCleanTask>(_pendingFiles);
                _pendingFiles.Clear();
            }
            Int32 index = 0;
            foreach (FileCleanTask task in tasks)
            {
                task.Cleaners = cleaners ?? new DataCleanRules[0];
                if (_liteMode && index >= LITE_MAXIMUM_TASKS)
                {
                    lock (_lock)
                    {
                        _tasks.Add(task);
                    }
                    task.Tracker.Skip(String.Format("Skipped: only {0} files are processed in Lite mode", LITE_MAXIMUM_TASKS));
                }
                else
                {
                    QueueCleanTask(task);
                }
                index++;
            }
        }

        private void AbandonPendingFiles()
        {
            foreach (FileCleanTask task in _pendingFiles)
            {
                task.Tracker.Cancel();
                _tasks.Add(task);
            }
            _pendingFiles.Clear();
        }
    }
}
