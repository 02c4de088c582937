using System;
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.Model;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;

namespace DataStream.WPFGUI
{
    /// <summary>
    /// Joins the open cleaner cache to the cleaner references of jobs: an embedded cleaner is held
    /// under its reference ID as a working copy, and is written back into the job when the job is
    /// saved; an external one is held under its file.
    /// </summary>
    public static class OpenCleanerHelper
    {
        /// <summary>
        /// Opens the cleaner of a reference: the working copy of an embedded one, or the file.
        /// </summary>
        public static OpenCleanerHandle Open(this OpenCleanerCache openCleaners, CleanerReference cleanerReference)
        {
            switch (cleanerReference)
            {
                case CleanerReferenceEmbedded embedded:
                    return openCleaners.OpenEmbedded(ReferenceKey(embedded), () => embedded.Open());

                case CleanerReferenceExternal external:
                    return openCleaners.Open(external.FileName, () => DataCleanRules.FromFile(external.FileName));
            }

            return null;
        }

        /// <summary>
        /// Makes a new working copy of an embedded cleaner that is held, after the job's copy
        /// changed.
        /// </summary>
        public static void RefreshEmbedded(this OpenCleanerCache openCleaners, CleanerReferenceEmbedded cleanerReference, Func<DataCleanRules> factory)
        {
            openCleaners.RefreshEmbedded(ReferenceKey(cleanerReference), factory);
        }

        /// <summary>
        /// Writes the held working copy of an embedded cleaner back into its reference; returns
        /// true when there were edits to write.
        /// </summary>
        public static bool SaveToReference(this OpenCleanerCache openCleaners, CleanerReferenceEmbedded cleanerReference)
        {
            DataCleanRules workingCopy = openCleaners.FindEmbedded(ReferenceKey(cleanerReference));
            if (workingCopy == null || !workingCopy.HasChanged()) return false;

            cleanerReference.CleanerData = workingCopy.Clone();
            workingCopy.ResetChanges();
            return true;
        }

        /// <summary>
        /// Whether the handle holds the cleaner of the reference.
        /// </summary>
        public static bool Matches(OpenCleanerHandle cleanerHandle, CleanerReference cleanerReference)
        {
            if (cleanerHandle == null || cleanerReference == null) return false;

            return OpenCleanerCache.Matches(cleanerHandle, ReferenceKey(cleanerReference), cleanerReference.FileName());
        }

        /// <summary>
        /// Whether the cleaner is the held working copy of one of the job's embedded cleaners.
        /// </summary>
        public static bool IsContainingJob(OpenCleanerCache openCleaners, JobRules jobRules, DataCleanRules dataCleaner)
        {
            return FindEmbedded(openCleaners, jobRules, dataCleaner) != null;
        }

        /// <summary>
        /// Writes the cleaner into the job that embeds it; returns false when no job embeds it.
        /// </summary>
        public static bool SaveToContainingJob(OpenCleanerCache openCleaners, JobRules jobRules, DataCleanRules dataCleaner)
        {
            CleanerReferenceEmbedded cleanerReference = FindEmbedded(openCleaners, jobRules, dataCleaner);
            if (cleanerReference == null) return false;

            if (openCleaners.SaveToReference(cleanerReference)) jobRules.MarkChanged();
            return true;
        }

        /// <summary>
        /// Marks the job changed while one of its embedded cleaners has edits not written back, so
        /// the job offers to save them.
        /// </summary>
        public static void UpdateReferenceDirty(OpenCleanerCache openCleaners, JobRules jobRules)
        {
            if (jobRules == null || jobRules.HasChanged()) return;

            bool bCleanerChanged = jobRules.CleanerReferences.OfType<CleanerReferenceEmbedded>()
                .Select(cleanerReference => openCleaners.FindEmbedded(ReferenceKey(cleanerReference)))
                .Any(workingCopy => workingCopy != null && workingCopy.HasChanged());

            if (bCleanerChanged) jobRules.MarkChanged();
        }

        private static CleanerReferenceEmbedded FindEmbedded(OpenCleanerCache openCleaners, JobRules jobRules, DataCleanRules dataCleaner)
        {
            if (jobRules == null || dataCleaner == null) return null;

            return jobRules.CleanerReferences.OfType<CleanerReferenceEmbedded>()
                .FirstOrDefault(cleanerReference => ReferenceEquals(openCleaners.FindEmbedded(ReferenceKey(cleanerReference)), dataCleaner));
        }

        private static string ReferenceKey(CleanerReference cleanerReference)
        {
            return cleanerReference.ID?.ToString("N");
        }
    }
}
