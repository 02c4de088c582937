using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Macro;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;

namespace DataStream.Engine.Job.Helper
{
    /// <summary>
    /// Sets Jobs up: a new Job reads CSV files from a directory into CSV files in its "Output"
    /// directory; a Job made from a file or directory reads that file (with the profile its
    /// extension calls for) or that directory's CSV files.
    /// </summary>
    public static class JobCreation
    {
        public const String OUTPUT_DIRECTORY = "Output";

        /// <summary>
        /// Adds a directory source with a CSV profile and a directory output with a CSV format,
        /// linked, to a Job that has no rules yet (one made from a file or directory keeps its own);
        /// the default rules are no steps to undo.
        /// </summary>
        public static void InitialiseNew(JobRules jobRules)
        {
            if (jobRules.SourceContainers.Count > 0 || jobRules.OutputContainers.Count > 0)
            {
                return;
            }
            Boolean undoEnabled = jobRules.UndoEnabled;
            jobRules.UndoEnabled = false;
            RuleSource_Directory source = new RuleSource_Directory();
            RuleOutput_Directory output = new RuleOutput_Directory();
            jobRules.SourceContainers.Add(source);
            jobRules.SourceProfiles.Add(new RuleProfile_CSV { ContainerID = source.ID });
            jobRules.OutputContainers.Add(output);
            jobRules.OutputFormats.Add(new RuleFormat_CSV { ContainerID = output.ID });
            jobRules.UndoEnabled = undoEnabled;
        }

        public static void InitialiseEmbeddedCleaner(CleanerReferenceEmbedded cleanerReference)
        {
            if (cleanerReference == null)
            {
                return;
            }
            DataCleanRules cleaner = DataCleanRules.CreateNew(false);
            CleanerCreation.InitialiseNew(cleaner);
            cleanerReference.CleanerData = cleaner;
        }

        public static JobRules FromFile(String fileName, Boolean undoEnabled)
        {
            JobRules jobRules = JobRules.CreateNew(false);
            AddFile(jobRules, fileName, true);
            jobRules.UndoEnabled = undoEnabled;
            jobRules.Name = Path.GetFileNameWithoutExtension(fileName);
            return jobRules;
        }

        public static JobRules FromDirectory(String directory, Boolean undoEnabled)
        {
            JobRules jobRules = JobRules.CreateNew(false);
            AddDirectory(jobRules, directory, true);
            jobRules.UndoEnabled = undoEnabled;
            jobRules.Name = Path.GetFileName(directory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            return jobRules;
        }

        /// <summary>
        /// Makes the Job read the file: with addRules new rules are added, else the Job's first
        /// rules are set (a profile of another kind is replaced).
        /// </summary>
        public static void AddFile(JobRules jobRules, String fileName, Boolean addRules)
        {
            String directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            RuleProfile_TextFile profile = ProfileFor(Path.GetExtension(fileName));
            profile.TextFile.FileFilter = Path.GetFileName(fileName);
            SetRules(jobRules, directory, profile, addRules);
        }

        /// <summary>Makes the Job read the CSV files of the directory (see AddFile).</summary>
        public static void AddDirectory(JobRules jobRules, String directory, Boolean addRules)
        {
            SetRules(jobRules, Path.GetFullPath(directory), new RuleProfile_CSV(), addRules);
        }

        private static RuleProfile_TextFile ProfileFor(String extension)
        {
            switch ((extension ?? String.Empty).ToLowerInvariant())
            {
                case ".xml":
                    return new RuleProfile_XML();
                case ".json":
                    return new RuleProfile_JSON();
                case ".htm":
                case ".html":
                    return new RuleProfile_HTMLTable();
                case ".tsv":
                case ".tab":
                    return new RuleProfile_CSV { FieldSeparate = "\\t" };
                default:
                    return new RuleProfile_CSV();
            }
        }

        private static void SetRules(JobRules jobRules, String directory, RuleProfile_TextFile profile, Boolean addRules)
        {
            RuleSource_Directory source = addRules ? null : jobRules.SourceContainers.OfType<RuleSource_Directory>().FirstOrDefault();
            if (source == null)
            {
                source = new RuleSource_Directory();
                jobRules.SourceContainers.Add(source);
            }
            source.DirectoryPath = directory;

            profile.ContainerID = source.ID;
            RuleProfile_Base existing = addRules ? null : jobRules.SourceProfiles.FirstOrDefault();
            if (existing != null && existing.GetType() == profile.GetType())
            {
                ((RuleProfile_TextFile)existing).TextFile.FileFilter = profile.TextFile.FileFilter;
                existing.ContainerID = source.ID;
            }
            else
            {
                if (existing != null)
                {
                    jobRules.SourceProfiles.Remove(existing);
                }
                jobRules.SourceProfiles.Add(profile);
            }

            RuleOutput_Directory output = addRules ? null : jobRules.OutputContainers.OfType<RuleOutput_Directory>().FirstOrDefault();
            if (output == null)
            {
                output = new RuleOutput_Directory();
                jobRules.OutputContainers.Add(output);
            }
            output.DirectoryPath = Path.Combine(directory, OUTPUT_DIRECTORY);

            if (addRules || jobRules.OutputFormats.Count == 0)
            {
                jobRules.OutputFormats.Add(new RuleFormat_CSV { ContainerID = output.ID });
            }
            jobRules.MakeAutomaticLinks();
        }
    }
}
