/*
 * Describes a Job's output to a file-system directory. The path may hold Job variables;
 * ResolveLocation expands them and CreateTargetContainer uses that same expanded path, asking the
 * container to create the directory. The rule counts as executable only with a non-blank path.
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Processors.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputContainer.Containers
{
    /// <summary>Writes files to a directory (made when it does not exist).</summary>
    public class RuleOutput_Directory : RuleOutput_Base, IContainerTargetFile
    {
        public RuleOutput_Directory()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleOutput_Directory(JobDefaultValues defaultValues)
            : this()
        {
        }

        private String _directoryPath;

        public String DirectoryPath
        {
            get => _directoryPath;
            set => SetProperty(ref _directoryPath, value);
        }

        public override Boolean CanExecute()
        {
            return !String.IsNullOrWhiteSpace(DirectoryPath);
        }

        public override ITargetContainerDescriptor CreateTargetContainer(ProcessorContext context)
        {
            // CreateDirectory is always set, so the directory need not exist beforehand;
            // CanExecute checks only that the path is not blank.
            return new DirectoryTargetContainer { ContainerID = ID, DirectoryPath = ResolveLocation(context), CreateDirectory = true };
        }

        public override String ResolveLocation(ProcessorContext context)
        {
            // Variable names ignore case: "<%root%>/out" and "<%ROOT%>/out" expand alike.
            return context.ExpandVariables(DirectoryPath);
        }
    }
}
