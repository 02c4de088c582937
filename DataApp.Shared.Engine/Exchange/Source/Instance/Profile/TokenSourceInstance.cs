using System;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>
    /// How token separated text is read: records end at RecordSeparator (or a line break), fields
    /// at FieldSeparator (or a line break, then records are usually separated by a blank line).
    /// </summary>
    public class TokenSourceInstance : TextSourceInstance
    {
        public String RecordSeparator { get; set; } = String.Empty;

        public String FieldSeparator { get; set; } = "|";

        public Boolean RecordSeparateNewLine { get; set; } = true;

        public Boolean FieldSeparateNewLine { get; set; }
    }
}
