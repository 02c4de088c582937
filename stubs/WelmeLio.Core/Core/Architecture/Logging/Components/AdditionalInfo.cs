// Replacement for the framework's log detail options (WelmeLio.Core); called members only.
using System;

namespace WelmeLio.Core.Architecture.Logging.Components
{
    /// <summary>What a sink writes besides the message itself.</summary>
    [Flags]
    public enum AdditionalInfo
    {
        Arguments = 1,
        Stacktrace = 2
    }
}
