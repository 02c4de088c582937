using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container
{
    /// <summary>The item is a table in memory (such as rows already loaded for preview).</summary>
    public class BufferTableSourceContainer : ISourceContainerDescriptor
    {
        public Guid? ContainerID { get; set; }

        public StageTable BufferTable { get; set; }
    }
}
