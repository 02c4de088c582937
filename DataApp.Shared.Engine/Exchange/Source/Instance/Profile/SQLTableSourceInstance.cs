using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>A table is read whole, its columns in table order.</summary>
    public class SQLTableSourceInstance : ISourceInstanceDescriptor
    {
        public Guid? ProfileID { get; set; }
    }
}
