// Replacement for the framework's task tracker contract (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.Architecture.AsyncWorker;

namespace WelmeLio.Core.Architecture.Interface
{
    /// <summary>
    /// What the starter of background work sees of it: state, progress, message, timing, cancel.
    /// </summary>
    public interface ITracker
    {
        ActionState.Status Status { get; }

        /// <summary>Time of the last change of state, progress or message.</summary>
        DateTime LastChange { get; }

        Int32 TaskPosition { get; }

        Int32 TaskSize { get; }

        /// <summary>Milliseconds the work ran, null until it has finished.</summary>
        Int32? Duration { get; }

        /// <summary>Milliseconds since the work finished (0 while it runs).</summary>
        Int32 Age { get; }

        Boolean Running { get; }

        String GetStatusMessage();

        Boolean IsActive();

        Boolean IsCompleted();

        Boolean IsSucessful();

        Boolean IsCancelled();

        void Cancel();
    }

    public interface ITracker<TResult> : ITracker
    {
        TResult Result { get; }

        /// <summary>The exception that ended the work, if it failed.</summary>
        Exception Error { get; }
    }
}
