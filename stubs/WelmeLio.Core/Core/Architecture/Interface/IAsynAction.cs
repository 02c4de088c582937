// Replacement for the framework's background action contract (WelmeLio.Core); called members only.
using WelmeLio.Core.Architecture.AsyncWorker;

namespace WelmeLio.Core.Architecture.Interface
{
    /// <summary>
    /// An action run by Messenger: Initialise then Execute on a worker, both given the monitor that
    /// carries the parameter, the result and the progress. Abandon is called when it is cancelled.
    /// </summary>
    public interface IAsynAction<TParameter, TResult>
    {
        void Initialise(Monitor<TParameter, TResult> monitor);

        void Execute(Monitor<TParameter, TResult> monitor);

        void Abandon();
    }
}
