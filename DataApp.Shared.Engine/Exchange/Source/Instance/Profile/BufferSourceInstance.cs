using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>A table in memory is read as it stands: its columns, then its rows.</summary>
    public class BufferSourceInstance : ISourceInstanceDescriptor
    {
        public Guid? ProfileID { get; set; }
    }
}
