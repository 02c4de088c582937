// Replacement for the framework's background runner (WelmeLio.Core); called members only.
using System;
using System.Threading.Tasks;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace WelmeLio.Core.Architecture
{
    /// <summary>Messenger is reached as Background.Messenger (or with "using static WelmeLio.Core.Architecture.Background").</summary>
    public partial class Background
    {
        /// <summary>
        /// Runs actions: Run on the calling thread, Start on a worker with a completion callback that
        /// gets the tracker (called on the worker thread).
        /// </summary>
        public static class Messenger
        {
            /// <summary>Runs the action on this thread and returns its result; its exception is thrown on.</summary>
            public static TResult Run<TAction, TParameter, TResult>(TParameter parameter)
                where TAction : IAsynAction<TParameter, TResult>, new()
            {
                Monitor<TParameter, TResult> monitor = new Monitor<TParameter, TResult>(parameter);
                TAction action = new TAction();
                Execute(monitor, m => { action.Initialise(m); action.Execute(m); }, true);
                return monitor.Result;
            }

            /// <summary>Starts the action on a worker and returns its tracker at once.</summary>
            public static ITracker<TResult> Start<TAction, TParameter, TResult>(TParameter parameter, Action<ITracker<TResult>> complete)
                where TAction : IAsynAction<TParameter, TResult>, new()
            {
                TAction action = new TAction();
                return Start<TParameter, TResult>(parameter, m => { action.Initialise(m); action.Execute(m); }, complete, action.Abandon);
            }

            /// <summary>Starts a delegate on a worker with the given parameter and returns its tracker at once.</summary>
            public static ITracker<TResult> Start<TParameter, TResult>(TParameter parameter, Action<Monitor<TParameter, TResult>> execute, Action<ITracker<TResult>> complete)
            {
                return Start(parameter, execute, complete, null);
            }

            private static ITracker<TResult> Start<TParameter, TResult>(TParameter parameter, Action<Monitor<TParameter, TResult>> execute, Action<ITracker<TResult>> complete, Action abandon)
            {
                Monitor<TParameter, TResult> monitor = new Monitor<TParameter, TResult>(parameter);
                Task.Run(() =>
                {
                    Execute(monitor, execute, false);
                    if (monitor.IsCancelled() && abandon != null)
                    {
                        abandon();
                    }
                    complete?.Invoke(monitor);
                });
                return monitor;
            }

            internal static void Execute<TParameter, TResult>(Monitor<TParameter, TResult> monitor, Action<Monitor<TParameter, TResult>> execute, Boolean rethrow)
            {
                if (!monitor.MarkStarted())
                {
                    return;
                }
                try
                {
                    execute(monitor);
                    monitor.MarkFinished(ActionState.Status.Successful);
                }
                catch (Exception ex)
                {
                    monitor.Error = ex;
                    monitor.UpdateMessage(ex.Message);
                    monitor.MarkFinished(ActionState.Status.Failed);
                    if (rethrow)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
