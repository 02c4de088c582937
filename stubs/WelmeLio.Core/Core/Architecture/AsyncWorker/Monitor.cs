// Replacement for the framework's typed background monitor (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.Architecture.Interface;

namespace WelmeLio.Core.Architecture.AsyncWorker
{
    /// <summary>
    /// The monitor and tracker of one action run by Messenger: carries its parameter in and its
    /// result out.
    /// </summary>
    public class Monitor<TParameter, TResult> : TrackerBase, ITracker<TResult>
    {
        public Monitor(TParameter parameter)
        {
            Parameter = parameter;
        }

        public TParameter Parameter { get; }

        public TResult Result { get; set; }

        public Exception Error { get; internal set; }
    }
}
