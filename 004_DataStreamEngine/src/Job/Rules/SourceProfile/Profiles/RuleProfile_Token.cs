/*
 * Configures the reading of token-separated text. The separators and new-line switches set here go
 * into a TokenSourceInstance, and Fill adds the shared text settings (encoding, skipped lines,
 * header, cell size) to it. The instance is then wrapped in a text record descriptor for the given
 * container. With the defaults, fields are split on "|" and records end at line breaks.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Profiles
{
    /// <summary>Reads token separated text: records and fields end at the given separators or at line breaks.</summary>
    public class RuleProfile_Token : RuleProfile_TextFile
    {
        public RuleProfile_Token()
        {
            // The base class's Accepts matches item names against this filter, so a new token
            // profile takes only names matching "*.txt".
            TextFile.FileFilter = "*.txt";
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleProfile_Token(JobDefaultValues defaultValues)
            : this()
        {
            // Runs after the parameterless constructor, so the filter is already set when the
            // default cell size is applied.
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// Empty by default; with RecordSeparateNewLine true, records then end at line breaks.
        /// </summary>
        public String RecordSeparator { get; set; } = String.Empty;

        public String FieldSeparator { get; set; } = "|";

        public Boolean RecordSeparateNewLine { get; set; } = true;

        /// <summary>
        /// False by default, so a line break does not end a field unless this is switched on.
        /// </summary>
        public Boolean FieldSeparateNewLine { get; set; }

        public override ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name)
        {
            // Fill returns the same instance after setting ProfileID and the text settings, so the
            // separators set here and the shared settings travel together.
            TokenSourceInstance instance = Fill(new TokenSourceInstance
            {
                RecordSeparator = RecordSeparator,
                FieldSeparator = FieldSeparator,
                RecordSeparateNewLine = RecordSeparateNewLine,
                FieldSeparateNewLine = FieldSeparateNewLine
            });
            return new TextRecordSourceDescriptor(container, instance, location, name);
        }
    }
}
