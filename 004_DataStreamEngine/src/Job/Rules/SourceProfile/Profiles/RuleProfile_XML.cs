/*
 * Configures the reading of XML items. RecordElement and the shared text settings copied by Fill
 * go into an XMLSourceInstance, which becomes a text record descriptor for the given container.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Profiles
{
    /// <summary>Reads XML: each RecordElement (none: each child of the root) is a record.</summary>
    public class RuleProfile_XML : RuleProfile_TextFile
    {
        public RuleProfile_XML()
        {
            // Through the base class's Accepts, a new XML profile takes only names matching
            // "*.xml".
            TextFile.FileFilter = "*.xml";
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleProfile_XML(JobDefaultValues defaultValues)
            : this()
        {
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// Null by default, which per the class summary makes each child of the root a record.
        /// </summary>
        public String RecordElement { get; set; }

        public override ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name)
        {
            return new TextRecordSourceDescriptor(container, Fill(new XMLSourceInstance { RecordElement = RecordElement }), location, name);
        }
    }
}
