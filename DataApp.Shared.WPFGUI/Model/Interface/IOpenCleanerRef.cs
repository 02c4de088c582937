using System;

namespace DataApp.Shared.WPFGUI.Model.Interface
{
    /// <summary>
    /// An open cleaner as the open cleaner list reports it: the job reference it was opened for
    /// (embedded cleaners) and its file (external ones).
    /// </summary>
    public interface IOpenCleanerRef
    {
        Guid? ReferenceID { get; }

        string FileName { get; }
    }
}
