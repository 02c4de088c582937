// Replacement for the framework's log target contract (WelmeLio.Core); called members only.
using System;

namespace WelmeLio.Core.Architecture.Logging.Interface
{
    /// <summary>Where a running job writes the lines of its log.</summary>
    public interface ILogTarget
    {
        void WriteLine(String message);
    }
}
