using System;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    /// <summary>How a source's items are read into records (the profile: CSV, XML...).</summary>
    public interface ISourceInstanceDescriptor
    {
        /// <summary>The ID of the Job rule that made this profile.</summary>
        Guid? ProfileID { get; set; }
    }
}
