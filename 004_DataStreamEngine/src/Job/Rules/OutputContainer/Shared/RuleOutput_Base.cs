using System;
using System.Text.Json.Serialization;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Processors.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;

namespace DataStream.Engine.Job.Rules.OutputContainer.Shared
{
    /// <summary>Where a Job writes to; its formats say how.</summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(RuleOutput_Directory), "directory")]
    [JsonDerivedType(typeof(RuleOutput_AzureBlob), "azure_blob")]
    [JsonDerivedType(typeof(RuleOutput_SQLServer), "sql_server")]
    public abstract class RuleOutput_Base : JobRule_Base, IContainerTarget
    {
        public override JobClass JobClass => JobClass.OutputContainers;

        public abstract ITargetContainerDescriptor CreateTargetContainer(ProcessorContext context);

        /// <summary>The location the outputs are written to (such as a directory).</summary>
        public abstract String ResolveLocation(ProcessorContext context);
    }
}
