using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes an HTML page with a table of the rows.</summary>
    public class RuleFormat_HTML : RuleFormat_TextFile
    {
        public String Title { get; set; }

        public override String FileExtension => "html";

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            return Split(new TextRecordTargetDescriptor(container, Fill(new HTMLTargetInstance { Title = Title }), location, name));
        }
    }
}
