/*
 * Defines a text output built from header, row and footer templates. CreateDescriptor copies the
 * three templates into a TextTemplateTargetInstance. Fill then adds the shared text settings
 * (encoding, line and cell separators, extra line, profile ID), and Split adds the split-output
 * settings. The extension comes from Extension, falling back to "txt".
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes text from a header, a row and a footer template (see TextTemplateTargetInstance).</summary>
    public class RuleFormat_TextTemplate : RuleFormat_TextFile
    {
        public RuleFormat_TextTemplate()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_TextTemplate(JobDefaultValues defaultValues)
            : this()
        {
            // Copies the program's encoding, separators and extra-line setting into TextFile.
            ApplyDefaults(defaultValues);
        }

        public String Header { get; set; } = String.Empty;

        private String _row = String.Empty;

        public String Row
        {
            get => _row;
            set => SetProperty(ref _row, value);
        }

        public String Footer { get; set; } = String.Empty;

        /// <summary>The extension of the outputs (without the dot).</summary>
        public String Extension { get; set; } = "txt";

        /// <summary>
        /// Example: ".csv" becomes "csv"; a null or blank value becomes "txt".
        /// </summary>
        public override String FileExtension => String.IsNullOrWhiteSpace(Extension) ? "txt" : Extension.TrimStart('.');

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            // Templates are passed as stored; they are not expanded here.
            return Split(new TextRecordTargetDescriptor(container, Fill(new TextTemplateTargetInstance { Header = Header, Row = Row, Footer = Footer }), location, name));
        }
    }
}
