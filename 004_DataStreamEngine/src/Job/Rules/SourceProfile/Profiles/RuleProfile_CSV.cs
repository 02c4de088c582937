/*
 * Describes how delimited text files are read. The constructor sets the file filter to "*.csv".
 * CreateDescriptor places the open, close and separate strings and the escape string in a
 * DelimeterSet, together with the AutoDetect flag, inside a CSVSourceInstance. Fill completes that
 * instance, and it is wrapped in a CSVSourceDescriptor.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using WelmeLio.Core.TextTable.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceProfile.Profiles
{
    /// <summary>Reads delimited text (CSV by default: double quotes, comma).</summary>
    public class RuleProfile_CSV : RuleProfile_TextFile
    {
        public RuleProfile_CSV()
        {
            // Set before any defaults are applied, so the defaults constructor keeps this filter
            // unless ApplyDefaults changes it.
            TextFile.FileFilter = "*.csv";
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleProfile_CSV(JobDefaultValues defaultValues)
            : this()
        {
            ApplyDefaults(defaultValues);
        }

        public String FieldOpen { get; set; } = "\"";

        public String FieldClose { get; set; } = "\"";

        public String FieldSeparate { get; set; } = ",";

        /// <summary>
        /// Empty means no escape string is set.
        /// </summary>
        public String EscapeCharacter { get; set; } = String.Empty;

        /// <summary>Finds the separator from the first line instead of using FieldSeparate.</summary>
        public Boolean AutoDetect { get; set; }

        public override ISourceDescriptor CreateDescriptor(ProcessorContext context, ISourceContainerDescriptor container, String location, String name)
        {
            // Fill from RuleProfile_TextFile completes the instance after the delimiters are set.
            CSVSourceInstance instance = Fill(new CSVSourceInstance
            {
                AutoDetectEnabled = AutoDetect,
                Tokens = new DelimeterSet
                {
                    FieldOpenString = FieldOpen,
                    FieldCloseString = FieldClose,
                    FieldSeparateString = FieldSeparate,
                    EscapeCharacterString = EscapeCharacter
                }
            });
            return new CSVSourceDescriptor(container, instance, location, name);
        }
    }
}
