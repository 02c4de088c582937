using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Events;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using WelmeLio.Core.Architecture.Threading;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution
{
    /// <summary>
    /// Runs clean tasks on a few worker threads. QueueCleanTask runs a task as soon as a worker
    /// is free; tasks queued through FileCleanTask.QueueTask wait for StartProcessing, which
    /// hands them the Cleaners. In Lite mode at most LITE_MAXIMUM_TASKS file tasks run; the rest
    /// are skipped. Dispose waits for the running tasks.
    /// </summary>
    public partial class JobExecuteManager : ITaskManager, IDisposable
    {
        public const Int32 LITE_MAXIMUM_TASKS = 3;

        private readonly Object _lock = new Object();
        private readonly Boolean _liteMode;
        private readonly SemaphoreSlim _workers;
        private readonly List<IDataCleanTask> _tasks = new List<IDataCleanTask>();
        private readonly List<Task> _running = new List<Task>();

        public JobExecuteManager()
            : this(false)
        {
        }

        public JobExecuteManager(Boolean liteMode)
        {
            _liteMode = liteMode;
            _workers = new SemaphoreSlim(Math.Max(1, Math.Min(Environment.ProcessorCount, 4)));
        }

        public event DataCleanTaskEventHandler TaskStarting;

        public event DataCleanTaskEventHandler TaskComplete;

        public Boolean LiteMode => _liteMode;

        /// <summary>How many tasks have been queued, waiting or run.</summary>
        public Int32 TasksQueued
        {
            get { lock (_lock) { return _tasks.Count + _pendingFiles.Count; } }
        }

        /// <summary>Queues the task to run as soon as a worker is free, and returns its tracker.</summary>
        public DataCleanTracker QueueCleanTask(IDataCleanTask task)
        {
            lock (_lock)
            {
                _tasks.Add(task);
                _running.Add(Task.Run(() => Run(task)));
            }
            return task.Tracker;
        }

        /// <summary>Cancels the task of that tracker (a task not yet started will not run).</summary>
        public void KillCleanTask(DataCleanTracker tracker)
        {
            IDataCleanTask task;
            lock (_lock)
            {
                task = _tasks.FirstOrDefault(t => ReferenceEquals(t.Tracker, tracker));
            }
            tracker.Cancel();
            task?.Abandon();
        }

        /// <summary>True while any queued task waits or runs.</summary>
        public Boolean IsActive()
        {
            lock (_lock)
            {
                return _pendingFiles.Count > 0 && _started || _tasks.Any(t => t.Tracker.IsActive());
            }
        }

        /// <summary>Cancels every task, waiting or running.</summary>
        public void StopProcessing()
        {
            List<IDataCleanTask> tasks;
            lock (_lock)
            {
                tasks = _tasks.ToList();
            }
            foreach (IDataCleanTask task in tasks)
            {
                task.Tracker.Cancel();
                task.Abandon();
            }
        }

        public void Dispose()
        {
            Task[] running;
            lock (_lock)
            {
                AbandonPendingFiles();
                running = _running.ToArray();
            }
            Task.WaitAll(running);
        }

        private void Run(IDataCleanTask task)
        {
            _workers.Wait();
            try
            {
                if (!task.Tracker.IsActive())
                {
                    return;
                }
                TaskStarting?.Invoke(this, new DataCleanTaskEventEventArgs(task));
                task.Execute(this, null);
            }
            finally
            {
                _workers.Release();
                TaskComplete?.Invoke(this, new DataCleanTaskEventEventArgs(task));
            }
        }
    }
}
