/*
 * Lists the files of a directory as sources, optionally including subdirectories. ResolveSources
 * expands Job variables in DirectoryPath and builds a DirectorySourceContainer with this rule's
 * ID. It enumerates the files, sorts them by full path, and lets the profile accept or skip each
 * file by name. As an iterator it does no file work until enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceContainer.Containers
{
    /// <summary>The files of a directory (and its sub directories when asked), in name order.</summary>
    public class RuleSource_Directory : RuleSource_Base
    {
        public RuleSource_Directory()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleSource_Directory(JobDefaultValues defaultValues)
            : this()
        {
        }

        private String _directoryPath;
        private Boolean _includeSubDirectories;

        public String DirectoryPath
        {
            get => _directoryPath;
            set => SetProperty(ref _directoryPath, value);
        }

        public Boolean IncludeSubDirectories
        {
            get => _includeSubDirectories;
            set => SetProperty(ref _includeSubDirectories, value);
        }

        public override Boolean CanExecute()
        {
            // Only the path is required; IncludeSubDirectories defaults to false.
            return !String.IsNullOrWhiteSpace(DirectoryPath);
        }

        public override IEnumerable<ISourceDescriptor> ResolveSources(ProcessorContext context, RuleProfile_Base profile)
        {
            String directory = context.ExpandVariables(DirectoryPath);
            DirectorySourceContainer container = new DirectorySourceContainer { ContainerID = ID, Location = directory };
            // OrderBy reads the whole listing before the first item is yielded. Sorting is by full
            // path ignoring case, so "D\a\z.csv" comes before "D\b.csv".
            IEnumerable<String> files = Directory.EnumerateFiles(directory, "*", IncludeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase);
            foreach (String file in files)
            {
                // The profile sees only the file name, not its folders.
                String name = Path.GetFileName(file);
                if (profile.Accepts(name))
                {
                    // The location is the file's own folder, so files in subdirectories carry
                    // their subdirectory.
                    yield return profile.CreateDescriptor(context, container, Path.GetDirectoryName(file), name);
                }
            }
        }
    }
}
