using System;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface
{
    /// <summary>Where the log of writing one target goes.</summary>
    public interface ILoggerDescriptor
    {
        /// <summary>The ID of the Job rule that made this logger.</summary>
        Guid? LoggerID { get; }

        /// <summary>Opens the log of the named target.</summary>
        ILogTarget CreateLogTarget(String targetName);
    }
}
