using System;
using System.IO;
using System.Linq;
using DataStream.Engine.Job.Rules;

namespace DataStream.Engine.Job.CleanerManagement
{
    /// <summary>What a Job's list of Cleaners holds: embedded Cleaners, external .dataclean files.</summary>
    public static class CleanerReferenceContainerExtensions
    {
        public static Boolean HaveEmbedded(this JobRuleContainer<CleanerReference> cleaners)
        {
            return cleaners.OfType<CleanerReferenceEmbedded>().Any();
        }

        public static Boolean HaveExternal(this JobRuleContainer<CleanerReference> cleaners)
        {
            return cleaners.OfType<CleanerReferenceExternal>().Any();
        }

        /// <summary>True when an external Cleaner names a file that exists.</summary>
        public static Boolean HaveExternalValid(this JobRuleContainer<CleanerReference> cleaners)
        {
            return cleaners.OfType<CleanerReferenceExternal>().Any(cleaner => cleaner.CanExecute() && File.Exists(cleaner.FileName));
        }

        /// <summary>The first external Cleaner, added to the list when there is none.</summary>
        public static CleanerReferenceExternal EnsureExternal(this JobRuleContainer<CleanerReference> cleaners)
        {
            CleanerReferenceExternal external = cleaners.OfType<CleanerReferenceExternal>().FirstOrDefault();
            if (external == null)
            {
                external = new CleanerReferenceExternal();
                cleaners.Add(external);
            }
            return external;
        }
    }
}
