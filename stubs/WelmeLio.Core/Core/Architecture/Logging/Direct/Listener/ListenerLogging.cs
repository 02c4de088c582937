// Replacement for the framework's trace listener (WelmeLio.Core); called members only.
using System;
using System.Diagnostics;

namespace WelmeLio.Core.Architecture.Logging.Direct.Listener
{
    /// <summary>Passes trace output on to the application log.</summary>
    public class ListenerLogging : TraceListener
    {
        public override void Write(String message)
        {
            AppLog.Output.Write(message);
        }

        public override void WriteLine(String message)
        {
            AppLog.Output.Write(message);
        }
    }
}
