using System;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>How XML is written: a RootElement holding a RecordElement per row, a child element per field.</summary>
    public class XMLTargetInstance : TextTargetInstance
    {
        public String RootElement { get; set; } = "Records";

        public String RecordElement { get; set; } = "Record";
    }
}
