/*
 * Runs a data-cleaning operation as a task. Derived classes supply Name and Execute(monitor), and
 * the explicit ITask.Execute wraps that call with a DataCleanTracker that acts as the monitor. The
 * tracker is initialised first, then completed with a ResultDataClean on success or a ResultError
 * carrying the exception. Failures are therefore recorded on the tracker rather than thrown to the
 * task runner. Abandon cancels the tracker, and IsExecuting reads its Running flag.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Process;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataTools.Engine.Operation.Executor.Shared;
using DataTools.Engine.Operation.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Threading;
using System;

namespace DataTools.Engine.Operation.Executor
{
    public abstract class OperationExecutor_Base : IDataCleanTask, ITask, IOperationExecutor
    {
        private readonly DataCleanTracker _tracker;
        private readonly OperationContext _operationContext;

        public abstract String Name { get; }

        public abstract void Execute(ITaskMonitor monitor);

        protected OperationExecutor_Base(OperationContext operationContext)
        {
            _operationContext = operationContext;
            _tracker = new DataCleanTracker();
        }

        public virtual String SourceLocation => null;


        public virtual string TargetName => null;

        public virtual string TargetLocation => null;

        public DataCleanTracker Tracker => _tracker;

        protected OperationContext Context => _operationContext;


        void ITask.Execute(ITaskManager tmManager, ITaskExecutor teExecutor)
        {
            // Derived Execute methods see the tracker only as ITaskMonitor, so every message and
            // row count they report lands on Tracker.
            ITaskMonitor monitor = _tracker;

            // An executor aborted before it starts returns without initialising or completing the
            // tracker.
            if (_tracker.Status == ActionState.Status.Aborted) return;

            try
            {
                ResultDataClean processResult = new ResultDataClean();
                ResultBase result = processResult;

                monitor.Initialise();
                Execute(monitor);
                monitor.Complete(result);
            }
            catch (Exception ex)
            {
                // Any exception from Initialise, the derived Execute or the success Complete ends
                // here, and its message becomes the tracker's last message.
                ResultError result = new ResultError(ex);
                monitor.UpdateMessage(ex.Message);
                monitor.Complete(result);
            }
        }

        public bool IsExecuting()
        {
            return _tracker.Running;
        }

        void ITask.Abandon()
        {
            _tracker.Cancel();
        }
    }
}
