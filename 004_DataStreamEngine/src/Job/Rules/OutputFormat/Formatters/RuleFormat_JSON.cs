using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes JSON: an array of an object per row.</summary>
    public class RuleFormat_JSON : RuleFormat_TextFile
    {
        public Boolean Indented { get; set; } = true;

        public override String FileExtension => "json";

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            return Split(new TextRecordTargetDescriptor(container, Fill(new JSONTargetInstance { Indented = Indented }), location, name));
        }
    }
}
