/*
 * Turns an HTML format rule into a target descriptor: an HTMLTargetInstance holding the page title
 * passes through Fill, is wrapped in a TextRecordTargetDescriptor, and that passes through Split.
 * Rules made with the program's defaults take them through ApplyDefaults.
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes an HTML page with a table of the rows.</summary>
    public class RuleFormat_HTML : RuleFormat_TextFile
    {
        public RuleFormat_HTML()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_HTML(JobDefaultValues defaultValues)
            : this()
        {
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// Passed as written: unlike output locations and table names, it goes through no variable
        /// expansion.
        /// </summary>
        public String Title { get; set; }

        public override String FileExtension => "html";

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            return Split(new TextRecordTargetDescriptor(container, Fill(new HTMLTargetInstance { Title = Title }), location, name));
        }
    }
}
