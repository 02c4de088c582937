using System;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>How JSON is written: an array of an object per row (Indented: one property per line).</summary>
    public class JSONTargetInstance : TextTargetInstance
    {
        public Boolean Indented { get; set; } = true;
    }
}
