// Replacement for the framework's task queue list (WelmeLio.Core.Architecture.Threading); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Architecture.Threading
{
    /// <summary>The tasks waiting in a ThreadQueue, first pushed first run (thread-safe).</summary>
    public class TaskList<TTask> where TTask : class
    {
        private readonly List<TTask> _tasks = new List<TTask>();

        public Int32 Count
        {
            get { lock (_tasks) { return _tasks.Count; } }
        }

        public void Push(TTask task)
        {
            lock (_tasks)
            {
                _tasks.Add(task);
            }
        }

        public Int32 RemoveAll(Predicate<TTask> match)
        {
            lock (_tasks)
            {
                return _tasks.RemoveAll(match);
            }
        }

        public Boolean Any(Predicate<TTask> match)
        {
            lock (_tasks)
            {
                return _tasks.Exists(match);
            }
        }

        internal TTask Pop()
        {
            lock (_tasks)
            {
                if (_tasks.Count == 0)
                {
                    return null;
                }
                TTask task = _tasks[0];
                _tasks.RemoveAt(0);
                return task;
            }
        }
    }
}
