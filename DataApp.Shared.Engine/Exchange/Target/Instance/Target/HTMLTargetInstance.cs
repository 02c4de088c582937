using System;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>How an HTML page of one table is written: its title (none: the output name).</summary>
    public class HTMLTargetInstance : TextTargetInstance
    {
        public String Title { get; set; }
    }
}
