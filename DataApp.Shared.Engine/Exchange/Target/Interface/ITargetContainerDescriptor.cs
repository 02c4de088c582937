using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    /// <summary>Where a target's output goes (a directory, a blob container, a server...).</summary>
    public interface ITargetContainerDescriptor
    {
        /// <summary>The ID of the Job rule that made this container.</summary>
        Guid? ContainerID { get; set; }
    }
}
