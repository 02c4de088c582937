// Replacement for the framework's log message types (WelmeLio.Core); called members only.
using System;

namespace WelmeLio.Core.Architecture.Logging.Components
{
    /// <summary>The kinds of log message; a sink takes the kinds it is given.</summary>
    [Flags]
    public enum MessageType
    {
        Debug = 1,
        Milestone = 2,
        Note = 4,
        Warning = 8,
        Error = 16,
        Issue = 32,
        Exception = 64,
        Asynchronous = 128
    }
}
