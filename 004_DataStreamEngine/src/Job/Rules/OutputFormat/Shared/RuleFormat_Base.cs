using System;
using System.IO;
using System.Text.Json.Serialization;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Constant;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;

namespace DataStream.Engine.Job.Rules.OutputFormat.Shared
{
    /// <summary>
    /// How a Job writes each source to one output container (ContainerID): one output per
    /// source, named as the source with the format's extension, logged by LoggerID (if any);
    /// with SplitFile the rows are split over one output per group.
    /// </summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "$rule")]
    [JsonDerivedType(typeof(RuleFormat_CSV), "csv")]
    [JsonDerivedType(typeof(RuleFormat_Token), "token")]
    [JsonDerivedType(typeof(RuleFormat_HTML), "html")]
    [JsonDerivedType(typeof(RuleFormat_XML), "xml")]
    [JsonDerivedType(typeof(RuleFormat_JSON), "json")]
    [JsonDerivedType(typeof(RuleFormat_TextTemplate), "text_template")]
    [JsonDerivedType(typeof(RuleFormat_SQLTable), "sql_table")]
    [JsonDerivedType(typeof(RuleFormat_SQLiteDb), "sqlite_db")]
    public abstract class RuleFormat_Base : JobRule_Base
    {
        private Guid? _containerID;
        private Guid? _loggerID;
        private Boolean _splitFile;
        private Guid? _splitRowSelectorID;

        public override JobClass JobClass => JobClass.OutputFormats;

        public Guid? ContainerID
        {
            get => _containerID;
            set => SetProperty(ref _containerID, value);
        }

        public Guid? LoggerID
        {
            get => _loggerID;
            set => SetProperty(ref _loggerID, value);
        }

        public Boolean SplitFile
        {
            get => _splitFile;
            set => SetProperty(ref _splitFile, value);
        }

        public Guid? SplitRowSelectorID
        {
            get => _splitRowSelectorID;
            set => SetProperty(ref _splitRowSelectorID, value);
        }

        /// <summary>The extension of the outputs, without the dot.</summary>
        [JsonIgnore]
        public abstract String FileExtension { get; }

        /// <summary>The output name for a source item.</summary>
        public virtual String TargetName(ProcessorContext context, String sourceName)
        {
            return Path.GetFileNameWithoutExtension(sourceName) + "." + FileExtension;
        }

        /// <summary>Sets the descriptor's split output from SplitFile and SplitRowSelectorID.</summary>
        protected TDescriptor Split<TDescriptor>(TDescriptor descriptor) where TDescriptor : TargetDescriptorBase
        {
            descriptor.SplitGroups = SplitFile;
            descriptor.GroupSelectorID = SplitRowSelectorID;
            return descriptor;
        }

        public abstract ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name);
    }
}
