/*
 * Maps the rule IDs in a job's rules to their Index values so that source and target descriptors
 * can be matched to rule positions. Setting JobRules clears all four maps and, for a non-null
 * value, rebuilds them from the source containers, source profiles, output containers and output
 * formats. The four lookup methods only read the maps. They return null for a missing descriptor,
 * a missing ID or an ID not in the current rules, so JobRules must be set before any lookup can
 * succeed.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;

namespace DataStream.Engine.Model
{
    public class JobIndexCache
    {
        private JobRules? _jobRules;

        /// <summary>
        /// Each map is keyed by rule ID and holds that rule's Index; there is one map per rule
        /// kind, and all four are refilled together.
        /// </summary>
        private readonly Dictionary<Guid?, int> _sourceContainerIndexes = new();
        private readonly Dictionary<Guid?, int> _sourceProfileIndexes = new();
        private readonly Dictionary<Guid?, int> _outputContainerIndexes = new();
        private readonly Dictionary<Guid?, int> _outputFormatIndexes = new();

        //-----------------------------------------------------------------------
        public JobRules? JobRules
        {
            get
            {
                return _jobRules;
            }
            set
            {
                // Assigning rules that compare Equal to the current ones keeps the maps as they
                // are; any change rebuilds them from scratch.
                if (!Equals(_jobRules, value))
                {
                    _ = _jobRules;
                    // Clearing comes before the swap, so entries from the old rules never survive,
                    // including when the new value is null.
                    ClearIndexes();

                    _jobRules = value;

                    if (_jobRules is not null)
                    {
                        LoadIndexes();
                    }
                }
            }
        }

        //-----------------------------------------------------------------------
        public bool HaveJob
        {
            get
            {
                return _jobRules is not null;
            }
        }

        //-----------------------------------------------------------------------
        public int? GetSourceContainerIndex(ISourceDescriptor? sourceFile)
        {
            // This null check also guards TryGetValue, which throws on a null key.
            if (sourceFile?.Container?.ContainerID == null)
            {
                return null;
            }

            if (_sourceContainerIndexes.TryGetValue(sourceFile.Container.ContainerID, out var result))
            {
                return result;
            }

            return null;
        }

        //-----------------------------------------------------------------------
        public int? GetSourceProfileIndex(ISourceDescriptor? sourceFile)
        {
            // Source profiles are matched through the descriptor's Instance, not through its
            // Container.
            if (sourceFile?.Instance?.ProfileID == null)
            {
                return null;
            }

            if (_sourceProfileIndexes.TryGetValue(sourceFile.Instance.ProfileID, out var result))
            {
                return result;
            }

            return null;
        }

        //-----------------------------------------------------------------------
        public int? GetOutputContainerIndex(ITargetDescriptor? outputFile)
        {
            if (outputFile?.Container?.ContainerID == null)
            {
                return null;
            }

            if (_outputContainerIndexes.TryGetValue(outputFile.Container.ContainerID, out var result))
            {
                return result;
            }

            return null;
        }

        //-----------------------------------------------------------------------
        public int? GetOutputFormatIndex(ITargetDescriptor? outputFile)
        {
            // Output formats are matched through the target's Profile ID.
            if (outputFile?.Profile?.ProfileID == null)
            {
                return null;
            }

            if (_outputFormatIndexes.TryGetValue(outputFile.Profile.ProfileID, out var result))
            {
                return result;
            }

            return null;
        }

        //-----------------------------------------------------------------------
        private void ClearIndexes()
        {
            _sourceContainerIndexes.Clear();
            _sourceProfileIndexes.Clear();
            _outputContainerIndexes.Clear();
            _outputFormatIndexes.Clear();
        }

        //-----------------------------------------------------------------------
        private void LoadIndexes()
        {
            // LoadIndexes reads the property rather than the field, so it must run after _jobRules
            // has been assigned.
            if (JobRules is not null)
            {
                foreach (var sourceContainer in JobRules.SourceContainers)
                {
                    // Dictionary.Add throws on a repeated or null ID, so each rule list needs
                    // unique, non-null IDs; a throw here leaves the maps partly filled while the
                    // new rules are already stored.
                    _sourceContainerIndexes.Add(sourceContainer.ID, sourceContainer.Index);
                }

                foreach (var sourceProfile in JobRules.SourceProfiles)
                {
                    _sourceProfileIndexes.Add(sourceProfile.ID, sourceProfile.Index);
                }

                foreach (var outputContainer in JobRules.OutputContainers)
                {
                    _outputContainerIndexes.Add(outputContainer.ID, outputContainer.Index);
                }

                foreach (var outputFormat in JobRules.OutputFormats)
                {
                    _outputFormatIndexes.Add(outputFormat.ID, outputFormat.Index);
                }
            }
        }
    }
}
