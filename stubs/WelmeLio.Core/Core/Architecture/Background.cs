// Replacement for the framework's background processor (WelmeLio.Core); called members only.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace WelmeLio.Core.Architecture
{
    /// <summary>
    /// A private pool of worker threads (at a given priority) that runs actions in the order they
    /// are started. TaskStarting is raised when an action is queued and TaskComplete when it has
    /// finished (on the worker). Dispose lets the workers finish what is queued and stop.
    /// </summary>
    public partial class Background : IDisposable
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly List<Thread> _workers = new List<Thread>();

        private Background(ThreadPriority priority, int workerThreads)
        {
            for (int index = 0; index < Math.Max(1, workerThreads); index++)
            {
                var worker = new Thread(Work) { IsBackground = true, Priority = priority, Name = "Background " + index };
                _workers.Add(worker);
                worker.Start();
            }
        }

        public event TaskEventHandler TaskStarting;

        public event TaskEventHandler TaskComplete;

        /// <summary>A processor with its own workerThreads threads at the given priority.</summary>
        public static Background CreatePrivate(ThreadPriority priority, int workerThreads)
        {
            return new Background(priority, workerThreads);
        }

        /// <summary>
        /// Queues the action and returns its tracker at once; complete gets the tracker when the
        /// action has finished (on the worker thread).
        /// </summary>
        public ITracker<TResult> Start<TAction, TParameter, TResult>(TParameter parameter, Action<ITracker<TResult>> complete)
            where TAction : IAsynAction<TParameter, TResult>, new()
        {
            var monitor = new Monitor<TParameter, TResult>(parameter);
            var action = new TAction();
            TaskStarting?.Invoke(this, new TaskEventEventArgs(monitor));

            _queue.Add(() =>
            {
                Messenger.Execute(monitor, m => { action.Initialise(m); action.Execute(m); }, false);
                if (monitor.IsCancelled())
                {
                    action.Abandon();
                }
                complete?.Invoke(monitor);
                TaskComplete?.Invoke(this, new TaskEventEventArgs(monitor));
            });
            return monitor;
        }

        /// <summary>
        /// Queues a delegate with the given parameter, in turn with the actions, and returns its
        /// tracker at once; complete gets the tracker when it has finished (on the worker thread).
        /// </summary>
        public ITracker<TResult> Start<TParameter, TResult>(TParameter parameter, Action<Monitor<TParameter, TResult>> execute, Action<ITracker<TResult>> complete)
        {
            var monitor = new Monitor<TParameter, TResult>(parameter);
            TaskStarting?.Invoke(this, new TaskEventEventArgs(monitor));

            _queue.Add(() =>
            {
                Messenger.Execute(monitor, execute, false);
                complete?.Invoke(monitor);
                TaskComplete?.Invoke(this, new TaskEventEventArgs(monitor));
            });
            return monitor;
        }

        public void Dispose()
        {
            _queue.CompleteAdding();
        }

        private void Work()
        {
            foreach (var work in _queue.GetConsumingEnumerable())
            {
                work();
            }
        }
    }

    /// <summary>Raised by a Background processor for a task it runs.</summary>
    public delegate void TaskEventHandler(Background sender, TaskEventEventArgs args);

    /// <summary>The task a Background processor starts or has finished.</summary>
    public class TaskEventEventArgs : EventArgs
    {
        public TaskEventEventArgs(ITracker tracker)
        {
            Tracker = tracker;
        }

        public ITracker Tracker { get; }
    }
}
