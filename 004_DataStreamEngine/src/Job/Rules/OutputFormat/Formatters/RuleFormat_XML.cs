/*
 * Defines output as XML with one record element per row inside a root element. CreateDescriptor
 * copies both element names into an XMLTargetInstance, then Fill adds the text settings and Split
 * adds the split settings. Outputs always get the extension "xml".
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes XML: a record element per row inside the root element.</summary>
    public class RuleFormat_XML : RuleFormat_TextFile
    {
        public RuleFormat_XML()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_XML(JobDefaultValues defaultValues)
            : this()
        {
            // Copies the program's encoding, separators and extra-line setting into TextFile.
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// Defaults are "Records" for the root and "Record" for each row.
        /// </summary>
        public String RootElement { get; set; } = "Records";

        public String RecordElement { get; set; } = "Record";

        public override String FileExtension => "xml";

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            return Split(new TextRecordTargetDescriptor(container, Fill(new XMLTargetInstance { RootElement = RootElement, RecordElement = RecordElement }), location, name));
        }
    }
}
