/*
 * Defines output as separator-delimited text. CreateDescriptor puts the field and record separator
 * settings into a TokenTargetInstance, lets Fill add the shared text settings, and lets Split add
 * the split-output settings. Every output gets the extension "txt".
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes token separated text.</summary>
    public class RuleFormat_Token : RuleFormat_TextFile
    {
        public RuleFormat_Token()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_Token(JobDefaultValues defaultValues)
            : this()
        {
            // Copies the program's encoding, separators and extra-line setting into TextFile.
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// Default is a single pipe between fields.
        /// </summary>
        public String FieldSeparator { get; set; } = "|";

        /// <summary>
        /// Empty by default; records are then split only by the new line below.
        /// </summary>
        public String RecordSeparator { get; set; } = String.Empty;

        public Boolean RecordSeparateNewLine { get; set; } = true;

        /// <summary>
        /// Fixed, whatever separators are chosen.
        /// </summary>
        public override String FileExtension => "txt";

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            TokenTargetInstance profile = Fill(new TokenTargetInstance { FieldSeparator = FieldSeparator, RecordSeparator = RecordSeparator, RecordSeparateNewLine = RecordSeparateNewLine });
            return Split(new TextRecordTargetDescriptor(container, profile, location, name));
        }
    }
}
