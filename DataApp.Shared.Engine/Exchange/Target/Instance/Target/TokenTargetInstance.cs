using System;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>How token separated text is written: FieldSeparator between fields, a line break (or RecordSeparator) after each record.</summary>
    public class TokenTargetInstance : TextTargetInstance
    {
        public String FieldSeparator { get; set; } = "|";

        public String RecordSeparator { get; set; } = String.Empty;

        public Boolean RecordSeparateNewLine { get; set; } = true;
    }
}
