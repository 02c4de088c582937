// Replacement for the framework's queued task runner (WelmeLio.Core.Architecture.Threading); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WelmeLio.Core.Architecture.Threading.Executor;

namespace WelmeLio.Core.Architecture.Threading
{
    /// <summary>
    /// Runs queued tasks on up to Executor.RequiredThreads workers. A dispatcher (a thread of its
    /// own with Thread_Start, or the caller with Thread_Run) starts waiting tasks while workers
    /// are free and asks OnIdle, when there is nothing to start, how long to wait; it ends at
    /// Thread_Stop, after the running tasks finish.
    /// </summary>
    public abstract class ThreadQueue<TTask, TExecutor> : ITaskManager, IDisposable
        where TTask : class, ITask
        where TExecutor : ExecutorPool<TTask>, new()
    {
        private readonly Object _syncObject = new Object();
        private readonly List<TTask> _running = new List<TTask>();
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private Thread _thread;
        private volatile Boolean _stopRequested;

        protected ThreadQueue()
        {
            Executor = new TExecutor();
        }

        public TExecutor Executor { get; }

        public TaskList<TTask> Task_List { get; } = new TaskList<TTask>();

        public ThreadPriority Thread_Priority { get; set; } = ThreadPriority.Normal;

        protected Object SyncObject => _syncObject;

        /// <summary>Tasks waiting and running.</summary>
        public Int32 TasksQueued
        {
            get { lock (_running) { return Task_List.Count + _running.Count; } }
        }

        /// <summary>Starts the dispatcher on a thread of its own (when it is not running) and wakes it.</summary>
        public void Thread_Start()
        {
            lock (_syncObject)
            {
                _stopRequested = false;
                if (_thread == null || !_thread.IsAlive)
                {
                    _thread = new Thread(() => Dispatch()) { IsBackground = true, Priority = Thread_Priority };
                    _thread.Start();
                }
            }
            _wake.Set();
        }

        /// <summary>Runs the dispatcher on this thread until Thread_Stop.</summary>
        public void Thread_Run()
        {
            _stopRequested = false;
            Dispatch();
        }

        /// <summary>Asks the dispatcher to end (it does once the running tasks finish).</summary>
        public void Thread_Stop()
        {
            _stopRequested = true;
            _wake.Set();
        }

        /// <summary>Stops the dispatcher; the queue is not used afterwards.</summary>
        public virtual void Dispose()
        {
            Thread_Stop();
        }

        /// <summary>Removes the waiting tasks that match and abandons the running ones.</summary>
        public void KillTask(Predicate<TTask> match)
        {
            Task_List.RemoveAll(task =>
            {
                if (match(task))
                {
                    task.Abandon();
                    return true;
                }
                return false;
            });
            TTask[] running;
            lock (_running)
            {
                running = _running.Where(t => match(t)).ToArray();
            }
            foreach (TTask task in running)
            {
                task.Abandon();
            }
        }

        /// <summary>Whether a running task (or, with includeQueued, a waiting one) matches.</summary>
        public Boolean IsTaskInProcess(Predicate<TTask> match, Boolean includeQueued)
        {
            lock (_running)
            {
                if (_running.Exists(match))
                {
                    return true;
                }
            }
            return includeQueued && Task_List.Any(match);
        }

        /// <summary>Called when there is nothing to start; returns how long to wait (ms) before looking again.</summary>
        protected virtual Int32 OnIdle()
        {
            return 100;
        }

        protected virtual void OnCallerStarting()
        {
        }

        protected virtual void OnTaskComplete(TTask task)
        {
        }

        protected virtual void OnThreadStopped(Boolean bIntended)
        {
        }

        private void Dispatch()
        {
            Boolean intended = true;
            try
            {
                OnCallerStarting();
                while (true)
                {
                    while (!_stopRequested && Executor.HasFreeThread)
                    {
                        TTask task = Task_List.Pop();
                        if (task == null)
                        {
                            break;
                        }
                        StartTask(task);
                    }
                    if (_stopRequested)
                    {
                        lock (_running)
                        {
                            if (_running.Count == 0)
                            {
                                break;
                            }
                        }
                        _wake.WaitOne(50);
                        continue;
                    }
                    Int32 wait = OnIdle();
                    if (!_stopRequested)
                    {
                        _wake.WaitOne(Math.Max(10, wait));
                    }
                }
            }
            catch
            {
                intended = false;
                throw;
            }
            finally
            {
                OnThreadStopped(intended);
            }
        }

        private void StartTask(TTask task)
        {
            Executor.Acquire();
            lock (_running)
            {
                _running.Add(task);
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    task.Execute(this, Executor);
                }
                finally
                {
                    lock (_running)
                    {
                        _running.Remove(task);
                    }
                    Executor.Release();
                    OnTaskComplete(task);
                    _wake.Set();
                }
            });
        }
    }
}
