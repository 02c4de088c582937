using System;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    /// <summary>Where a source's records come from (a directory, a blob container, a server...).</summary>
    public interface ISourceContainerDescriptor
    {
        /// <summary>The ID of the Job rule that made this container.</summary>
        Guid? ContainerID { get; set; }
    }
}
