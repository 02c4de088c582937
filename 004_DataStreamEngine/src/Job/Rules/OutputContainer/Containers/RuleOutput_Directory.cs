using System;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Processors.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;

namespace DataStream.Engine.Job.Rules.OutputContainer.Containers
{
    /// <summary>Writes files to a directory (made when it does not exist).</summary>
    public class RuleOutput_Directory : RuleOutput_Base, IContainerTargetFile
    {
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
            return new DirectoryTargetContainer { ContainerID = ID, DirectoryPath = ResolveLocation(context), CreateDirectory = true };
        }

        public override String ResolveLocation(ProcessorContext context)
        {
            return context.ExpandVariables(DirectoryPath);
        }
    }
}
