using System;
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    /// <summary>
    /// One item to read (a file, a blob, a table...): where it is, how to read it, and the
    /// reader itself.
    /// </summary>
    public interface ISourceDescriptor
    {
        /// <summary>Location and name together; unique among the sources of a Job.</summary>
        String ID { get; }

        String Name { get; }

        String Location { get; }

        /// <summary>The location and name joined as a path.</summary>
        String FullLocation => System.IO.Path.Combine(Location ?? String.Empty, Name ?? String.Empty);

        ISourceContainerDescriptor Container { get; }

        ISourceInstanceDescriptor Instance { get; }

        /// <summary>Opens a reader of the item's records; logTarget may be null.</summary>
        ISource CreateSource(ILogTarget logTarget = null);
    }
}
