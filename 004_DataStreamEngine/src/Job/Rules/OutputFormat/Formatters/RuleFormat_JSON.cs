/*
 * Turns a JSON format rule into a target descriptor: a JSONTargetInstance carrying the Indented
 * choice passes through Fill, is wrapped in a TextRecordTargetDescriptor, and that passes through
 * Split. Rules made with the program's defaults take them through ApplyDefaults.
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes JSON: an array of an object per row.</summary>
    public class RuleFormat_JSON : RuleFormat_TextFile
    {
        public RuleFormat_JSON()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_JSON(JobDefaultValues defaultValues)
            : this()
        {
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// On for new rules; it is handed straight to JSONTargetInstance.Indented.
        /// </summary>
        public Boolean Indented { get; set; } = true;

        public override String FileExtension => "json";

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            return Split(new TextRecordTargetDescriptor(container, Fill(new JSONTargetInstance { Indented = Indented }), location, name));
        }
    }
}
