using System;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>How XML is read: each element named RecordElement (none: each child of the root) is a record.</summary>
    public class XMLSourceInstance : TextSourceInstance
    {
        public String RecordElement { get; set; }
    }
}
