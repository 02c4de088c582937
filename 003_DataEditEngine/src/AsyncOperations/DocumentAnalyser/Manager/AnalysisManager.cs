/*
 * Runs analysis actions in the background on a thread queue with a pool of executors, and hands
 * each caller a tracker for the result. StartAction wraps an action in an AnalysisTask, kills
 * tasks of the same action type, pushes the new task and starts the thread. The queue thread stops
 * after more than 500 ms without activity once nothing is queued. A task's state, guarded by its
 * tracker's lock, ends as complete, error or abandoned. The action polls a running flag that
 * Abandon clears, and the completion callback runs on the worker thread. Disabling the manager
 * kills every task.
 */
using System;
using System.Threading;
using WelmeLio.Core.Architecture.Threading;
using WelmeLio.Core.Architecture.Threading.Executor;
using WelmeLio.Windows.API;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Constant;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Manager
{
    public class AnalysisManager : ThreadQueue<IAnalysisTask, ExecutorPool<IAnalysisTask>>, IAnalysisManager
    {
        /// <summary>
        /// Milliseconds of inactivity after which the idle thread stops, provided nothing is
        /// queued.
        /// </summary>
        private const int INACTIVE_TIME_STOP = 500;

        private bool _bEnabled = true;
        /// <summary>
        /// Updated when a caller starts and when a task completes; OnIdle measures idle time from
        /// it.
        /// </summary>
        private DateTime _dtLastActivity = DateTime.Now;


        public AnalysisManager()
        {
            this.Thread_Priority = ThreadPriority.BelowNormal;
            this.Executor.RequiredThreads = 4; // Do up to 4 tasks concurrently.
        }


        public bool Enabled
        {
            get => _bEnabled;
            set
            {
                if (value != _bEnabled)
                {
                    _bEnabled = value;
                    if (!_bEnabled)
                    {
                        // Turning the manager off kills every task. Turning it back on only lets
                        // new StartAction calls through.
                        KillTask(test => true);
                    }
                }
            }
        }


        public IAnalysisTracker<TResult> StartAction<TResult>(IAnalysisAction<TResult> action, Action<IAnalysisTracker<TResult>> actComplete)
        {
            if (!_bEnabled)
            {
                // Callers get null while the manager is disabled and must cope with having no
                // tracker.
                return null;
            }

            AnalysisTask<TResult> task = new AnalysisTask<TResult>(action, actComplete);

            // Cancel all similar actions; only one action of each type may run at a time.
            CancelAction(action.GetType());

            // Queue request
            this.Task_List.Push(task);
            this.Thread_Start();

            // Return to caller
            return task.Tracker;
        }


        /// <summary>
        /// Matches by exact runtime type, so subclasses of an action type count as different types.
        /// </summary>
        public bool IsActionRunning(Type typeTask)
        {
            return IsTaskInProcess(task => (task.Action.GetType() == typeTask), true);
        }

        /// <summary>
        /// Uses the same exact-type match as IsActionRunning, for both queued and running tasks.
        /// </summary>
        public void CancelAction(Type typeTask)
        {
            KillTask(task => (task.Action.GetType() == typeTask));
        }


        protected override int OnIdle()
        {
            // For example, 200 ms since the last activity gives a further wait of 300 ms. Past 500
            // ms with an empty queue the thread stops, and the returned wait is negative.
            int intIdleDuration = (int)(DateTime.Now - _dtLastActivity).TotalMilliseconds;
            // Finished tasks are pruned on every idle pass, so the list does not keep them.
            this.Task_List.RemoveAll(task => task.IsCompleted());

            if (this.TasksQueued == 0 && intIdleDuration > INACTIVE_TIME_STOP)
            {
                this.Thread_Stop();
            }

            // Additional wait time
            return (INACTIVE_TIME_STOP - intIdleDuration);
        }

        protected override void OnCallerStarting()
        {
            _dtLastActivity = DateTime.Now;
            base.OnCallerStarting();
        }

        protected override void OnTaskComplete(IAnalysisTask task)
        {
            _dtLastActivity = DateTime.Now;
            base.OnTaskComplete(task);
        }
    }


    /// <summary>
    /// Queue entry that wraps one action with its tracker and completion callback. The tracker's
    /// lock guards the task state and the stored result and error.
    /// </summary>
    internal class AnalysisTask<TResult> : IAnalysisTask, ITask
    {
        private readonly IAnalysisAction<TResult> _action;
        private readonly AnalysisTracker<TResult> _trackerExecute;
        private readonly Action<AnalysisTracker<TResult>> _actComplete;

        /// <summary>
        /// Read by the action through its running callback; Abandon and the end of Execute set it
        /// to false.
        /// </summary>
        private bool _running;
        private TaskState _taskState;


        internal AnalysisTask(IAnalysisAction<TResult> action, Action<AnalysisTracker<TResult>> actComplete)
        {
            _action = action;
            _trackerExecute = new AnalysisTracker<TResult>(this);
            _actComplete = actComplete;
        }


        public IAnalysisAction<TResult> Action => _action;


        /// <summary>
        /// Untyped view used by the manager's type-based cancel and lookup.
        /// </summary>
        object IAnalysisTask.Action => _action;

        public AnalysisTracker<TResult> Tracker => _trackerExecute;


        public void Execute(ITaskManager tmManager, ITaskExecutor teExecutor)
        {
            try
            {
                TResult resultIntermediate = default;

                // Do it, unless the task was abandoned while still queued.
                lock (_trackerExecute.Sync)
                {
                    // A task abandoned before a worker picked it up returns without running the
                    // action and without calling the completion callback.
                    if (_taskState == TaskState.Abandoned)
                    {
                        return;
                    }
                    _taskState = TaskState.Executing;
                    _running = true;
                }

                // Runs outside the lock, so Abandon can clear the running flag while the action
                // works. The actions shown here then return null.
                resultIntermediate = _action.Execute(() => _running);

                // Save finished result.
                lock (_trackerExecute.Sync)
                {
                    // The result is stored even after abandonment, but the state stays Abandoned.
                    // IsCompleted is still true and IsExecuting is false.
                    _trackerExecute.Result = resultIntermediate;
                    if (_taskState == TaskState.Executing)
                    {
                        _taskState = TaskState.Complete;
                    }
                }
            }
            catch (Exception exc)
            {
                // Save error.
                lock (_trackerExecute.Sync)
                {
                    _trackerExecute.Error = exc;
                    // An error overrides any earlier state, including Abandoned.
                    _taskState = TaskState.Error;
                }
            }
            finally
            {
                // Cleared on every path, so any later poll sees false.
                _running = false;
            }

            // Notify caller it is done.
            try
            {
                // The callback runs on the worker thread for every outcome of a started task,
                // including error and abandonment.
                _actComplete(_trackerExecute);
            }
            catch (Exception)
            {
                // Ignore caller errors.
            }
        }

        public bool IsExecuting()
        {
            lock (_trackerExecute.Sync)
            {
                return (_taskState == TaskState.Executing);
            }
        }

        public bool IsCompleted()
        {
            lock (_trackerExecute.Sync)
            {
                // Any state other than Queued or Executing counts as completed, so abandoned and
                // failed tasks are also pruned by OnIdle.
                return (_taskState != TaskState.Queued && _taskState != TaskState.Executing);
            }
        }

        public void Abandon()
        {
            lock (_trackerExecute.Sync)
            {
                _taskState = TaskState.Abandoned;
            }
            // Set outside the lock; the running action sees it on its next poll of the running
            // callback.
            _running = false;
        }
    }


    /// <summary>
    /// Caller-facing handle; Cancel and IsActive forward to the owning task.
    /// </summary>
    internal class AnalysisTracker<TResult> : IAnalysisTracker<TResult>, IAnalysisTracker
    {
        private readonly AnalysisTask<TResult> _task;

        private TResult _result;
        private Exception _error;
        private readonly object _sync = new object();


        internal AnalysisTracker(AnalysisTask<TResult> task)
        {
            _task = task;
        }


        public void Dispose()
        {
            // Do nothing.
        }


        public TResult Result
        {
            get
            {
                lock (_sync)
                {
                    if (_error != null)
                    {
                        // Reading Result rethrows a stored error instead of returning a value.
                        throw _error;
                    }
                    else
                    {
                        return _result;
                    }
                }
            }
            // The setters take no lock themselves; AnalysisTask calls them while holding Sync.
            internal set => _result = value;
        }

        public Exception Error
        {
            get
            {
                lock (_sync)
                {
                    return _error;
                }
            }
            internal set => _error = value;
        }

        internal object Sync => _sync;


        public void Cancel()
        {
            _task.Abandon();
        }

        /// <summary>
        /// True only while the action runs; false while the task waits and after any final state.
        /// </summary>
        public bool IsActive()
        {
            return _task.IsExecuting();
        }
    }
}
