using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.OutputLogger.Shared;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;

namespace DataStream.Engine.Job
{
    /// <summary>
    /// Works out what a Job reads and writes: every item each executable profile reads from its
    /// container, and for each such source one target per executable output format.
    /// </summary>
    public class JobExecutor
    {
        public JobExecutor(JobRules jobRules)
        {
            JobRules = jobRules;
        }

        public JobRules JobRules { get; }

        /// <summary>
        /// The sources of the Job. A container that can not be listed throws; for a preview it
        /// gives an ErrorSourceDescriptor carrying the error instead.
        /// </summary>
        public IEnumerable<ISourceDescriptor> ResolveSources(ProcessorContext context, Boolean preview)
        {
            foreach (RuleProfile_Base profile in JobRules.SourceProfiles.Where(p => p.IsExecutable))
            {
                RuleSource_Base container = JobRules.SourceContainers.Find(profile.ContainerID);
                if (container == null || !container.IsExecutable)
                {
                    continue;
                }

                List<ISourceDescriptor> sources;
                try
                {
                    sources = container.ResolveSources(context, profile).ToList();
                }
                catch (Exception ex) when (preview)
                {
                    sources = new List<ISourceDescriptor> { new ErrorSourceDescriptor(null, null, String.Empty, ex) };
                }
                foreach (ISourceDescriptor source in sources)
                {
                    yield return source;
                }
            }
        }

        /// <summary>The outputs a source is written to.</summary>
        public IEnumerable<ITargetDescriptor> ResolveTargets(ProcessorContext context, ISourceDescriptor source)
        {
            if (source is ErrorSourceDescriptor)
            {
                yield break;
            }
            foreach (RuleFormat_Base format in JobRules.OutputFormats.Where(f => f.IsExecutable))
            {
                RuleOutput_Base container = JobRules.OutputContainers.Find(format.ContainerID);
                if (container == null || !container.IsExecutable)
                {
                    continue;
                }
                ITargetDescriptor target = format.CreateDescriptor(context, container.CreateTargetContainer(context), container.ResolveLocation(context), format.TargetName(context, source.Name));
                RuleLogger_Base logger = JobRules.OutputLoggers.Find(format.LoggerID);
                if (logger != null && logger.IsExecutable && target is DataApp.Shared.Engine.Exchange.Target.Descriptor.TargetDescriptorBase targetBase)
                {
                    targetBase.Logger = logger.CreateLoggerDescriptor(context);
                }
                yield return target;
            }
        }
    }
}
