using System;
using DataApp.Shared.Engine.DataClean;

namespace DataStream.Engine.Job.CleanerManagement
{
    /// <summary>A Cleaner kept inside the Job file.</summary>
    public class CleanerReferenceEmbedded : CleanerReference
    {
        public DataCleanRules CleanerData { get; set; } = DataCleanRules.CreateNew(false);

        public override Boolean CanExecute()
        {
            return CleanerData != null;
        }

        /// <summary>A working copy of the Cleaner, so running or editing leaves the Job's copy alone.</summary>
        public DataCleanRules Open()
        {
            return CleanerData.Clone();
        }
    }
}
