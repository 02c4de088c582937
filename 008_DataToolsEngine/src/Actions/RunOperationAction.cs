/*
 * Wraps an operation executor as an async action so it can run under a worker monitor. Execute
 * passes the monitor and the operation context to the executor's own Execute, so the executor
 * works with the same monitor, and then sets an empty result.
 */
using DataTools.Engine.Operation;
using DataTools.Engine.Operation.Executor;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataTools.Engine.Actions
{
    public class RunOperationParams
    {
        public OperationContext? Context { get; set; }

        public OperationExecutor_Base? Operation { get; set; }
    }

    public class RunOperationResult
    {
        public RunOperationResult()
        {
        }
    }

    public class RunOperationAction : IAsynAction<RunOperationParams, RunOperationResult>
    {
        #region Public Methods

        public void Initialise(Monitor<RunOperationParams, RunOperationResult> monitor)
        {
        }

        public void Execute(Monitor<RunOperationParams, RunOperationResult> monitor)
        {
            // Both Operation and Context must be set before the action runs; the null-forgiving
            // operators perform no check.
            monitor.Parameter.Operation!.Execute(monitor, monitor.Parameter.Context!);

            monitor.Result = new RunOperationResult();
        }

        public void Abandon()
        {
        }

        #endregion Public Methods
    }
}
