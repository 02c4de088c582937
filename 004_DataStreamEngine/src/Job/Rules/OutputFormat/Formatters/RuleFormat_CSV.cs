/*
 * Turns a CSV format rule into a target descriptor: the quoting, separator and escape settings go
 * into a DelimeterSet, the two flags into a CSVTargetInstanceDescriptor, and that profile passes
 * through the base class's Fill before the descriptor passes through Split. Rules made with the
 * program's defaults take them through ApplyDefaults.
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using WelmeLio.Core.TextTable.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Formatters
{
    /// <summary>Writes delimited text (CSV by default: double quotes, comma).</summary>
    public class RuleFormat_CSV : RuleFormat_TextFile
    {
        public RuleFormat_CSV()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleFormat_CSV(JobDefaultValues defaultValues)
            : this()
        {
            // Runs after the parameterless constructor, so the property initializers are already
            // set when the program's values are applied.
            ApplyDefaults(defaultValues);
        }

        /// <summary>
        /// FieldOpen and FieldClose are separate strings, so the opening and closing marks may
        /// differ.
        /// </summary>
        public String FieldOpen { get; set; } = "\"";

        public String FieldClose { get; set; } = "\"";

        public String FieldSeparate { get; set; } = ",";

        public String EscapeCharacter { get; set; } = String.Empty;

        public Boolean AlwaysSurround { get; set; }

        public Boolean KeepSkippedLines { get; set; }

        public override String FileExtension => "csv";

        public override ITargetDescriptor CreateDescriptor(ProcessorContext context, ITargetContainerDescriptor container, String location, String name)
        {
            // Fill receives the CSV-specific profile, and its result is what the descriptor is
            // built from.
            CSVTargetInstanceDescriptor profile = Fill(new CSVTargetInstanceDescriptor
            {
                AlwaysSurround = AlwaysSurround,
                KeepSkippedLines = KeepSkippedLines,
                Tokens = new DelimeterSet
                {
                    FieldOpenString = FieldOpen,
                    FieldCloseString = FieldClose,
                    FieldSeparateString = FieldSeparate,
                    EscapeCharacterString = EscapeCharacter
                }
            });
            return Split(new CSVTargetDescriptor(container, profile, location, name));
        }
    }
}
