using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    /// <summary>How records are written (the output format: CSV, XML...).</summary>
    public interface ITargetInstanceDescriptor
    {
        /// <summary>The ID of the Job rule that made this format.</summary>
        Guid? ProfileID { get; set; }
    }
}
