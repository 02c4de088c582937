using System;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;

namespace DataStream.Engine.Job.Rules.SourceProfile.Profiles
{
    /// <summary>Reads XML: each RecordElement (none: each child of the root) is a record.</summary>
    public class RuleProfile_XML : RuleProfile_TextFile
    {
        public RuleProfile_XML()
        {
            TextFile.FileFilter = "*.xml";
        }

        public String RecordElement { get; set; }

        public override ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name)
        {
            return new TextRecordSourceDescriptor(container, Fill(new XMLSourceInstance { RecordElement = RecordElement }), location, name);
        }
    }
}
