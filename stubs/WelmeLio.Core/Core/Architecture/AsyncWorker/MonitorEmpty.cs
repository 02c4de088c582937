// Replacement for the framework's caller-driven monitor (WelmeLio.Core.Architecture.AsyncWorker); called members only.
using System;
using WelmeLio.Core.Architecture.Interface;

namespace WelmeLio.Core.Architecture.AsyncWorker
{
    /// <summary>
    /// A monitor for work run directly by a caller: it reports nothing and asks the caller's
    /// function whether to go on.
    /// </summary>
    public class MonitorEmpty : TrackerBase, IMonitor
    {
        private readonly Func<Boolean> _funcRunning;

        public MonitorEmpty(Func<Boolean> funcRunning)
        {
            _funcRunning = funcRunning;
            MarkStarted();
        }

        Boolean IMonitor.Running => Running && (_funcRunning == null || _funcRunning());
    }
}
