using System;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Profiles
{
    /// <summary>Reads JSON: the objects of the array at RecordPath (none: the root array or the first array in the root) are the records.</summary>
    public class RuleProfile_JSON : RuleProfile_TextFile
    {
        public RuleProfile_JSON()
        {
            TextFile.FileFilter = "*.json";
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleProfile_JSON(JobDefaultValues defaultValues)
            : this()
        {
            ApplyDefaults(defaultValues);
        }

        public String RecordPath { get; set; }

        public override ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name)
        {
            return new TextRecordSourceDescriptor(container, Fill(new JSONSourceInstance { RecordPath = RecordPath }), location, name);
        }
    }
}
