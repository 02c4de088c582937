// Replacement for the framework's action states (WelmeLio.Core); called members only.
namespace WelmeLio.Core.Architecture.AsyncWorker
{
    /// <summary>
    /// States of background work and of queued tasks, with the tests callers make on them.
    /// </summary>
    public static class ActionState
    {
        public enum Status
        {
            Waiting,
            PendingOnRun,
            Dispatching,
            Running,
            Succeeded,
            SucceededWithIssues,
            Skipped,
            Failed,
            Cancelled,
            Invalid,
            // Other names callers read for the same states (queued cleaning tasks, DataStream's
            // run list, DataEdit's actions): one state, one value.
            Pending = Waiting,
            Processing = Running,
            Successful = Succeeded,
            Complete = Succeeded,
            Errored = Failed,
            Aborted = Cancelled,
            Terminated = Cancelled
        }

        /// <summary>Waiting to run or running.</summary>
        public static bool IsActive(Status status)
        {
            return status == Status.Waiting || status == Status.PendingOnRun || status == Status.Dispatching || status == Status.Running;
        }

        /// <summary>Finished in any way.</summary>
        public static bool IsTerminated(Status status)
        {
            return !IsActive(status);
        }

        /// <summary>Finished with success (a queued task's Complete included).</summary>
        public static bool IsSucessful(Status status)
        {
            return status == Status.Succeeded || status == Status.SucceededWithIssues;
        }

        /// <summary>Finished without success: failed, stopped or with errors.</summary>
        public static bool IsErrored(Status status)
        {
            return status == Status.Failed || status == Status.Cancelled;
        }
    }
}
