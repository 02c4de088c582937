// Replacement for the framework's log sink contract (WelmeLio.Core); called members only.
using System;

namespace WelmeLio.Core.Architecture.Logging.Components
{
    /// <summary>Somewhere log messages are written.</summary>
    public interface ILogSink : IDisposable
    {
        void Write(MessageType type, String category, String source, String message, Exception error);
    }
}
