using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;

namespace DataStream.Engine.Job.Rules.SourceContainer.Shared
{
    /// <summary>Where a Job reads from; its profiles say how each item is read.</summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(RuleSource_Directory), "directory")]
    [JsonDerivedType(typeof(RuleSource_AzureBlob), "azure_blob")]
    [JsonDerivedType(typeof(RuleSource_SQLServer), "sql_server")]
    [JsonDerivedType(typeof(RuleSource_HTTPRequest), "http_request")]
    public abstract class RuleSource_Base : JobRule_Base
    {
        public override JobClass JobClass => JobClass.SourceContainers;

        /// <summary>The items of this container that the profile reads, as source descriptors.</summary>
        public abstract IEnumerable<ISourceDescriptor> ResolveSources(ProcessorContext context, RuleProfile_Base profile);
    }
}
