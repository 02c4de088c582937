using System;
using System.IO;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputFormat.Shared
{
    /// <summary>A format written as text: its encoding, line breaks and final line (TextFile).</summary>
    public abstract class RuleFormat_TextFile : RuleFormat_Base
    {
        private String _nameTemplate;

        public TextFileOutput TextFile { get; set; } = new TextFileOutput();

        /// <summary>
        /// The name of each output, without its extension: "&lt;%SourceName%&gt;" is the source's name
        /// (without its extension), "&lt;%Name%&gt;" a Job variable; none keeps the source's name.
        /// </summary>
        public String NameTemplate
        {
            get => _nameTemplate;
            set => SetProperty(ref _nameTemplate, value);
        }

        public override String TargetName(ProcessorContext context, String sourceName)
        {
            if (String.IsNullOrWhiteSpace(NameTemplate))
            {
                return base.TargetName(context, sourceName);
            }
            String name = NameTemplate.Replace("<%SourceName%>", Path.GetFileNameWithoutExtension(sourceName), StringComparison.OrdinalIgnoreCase);
            return context.ExpandVariables(name) + "." + FileExtension;
        }

        /// <summary>Takes the program's default encoding, line breaks and extra line.</summary>
        protected void ApplyDefaults(JobDefaultValues defaultValues)
        {
            TextFile.Encoding = defaultValues.Encoding;
            TextFile.LineSeperator = defaultValues.LineSeparator;
            TextFile.CellSeperator = defaultValues.CellSeparator;
            TextFile.AppendExtraLine = defaultValues.AppendExtraLine;
        }

        /// <summary>Sets the instance's text settings from TextFile.</summary>
        protected TInstance Fill<TInstance>(TInstance instance) where TInstance : TextTargetInstance
        {
            instance.ProfileID = ID;
            instance.UseSourceEncoding = TextFile.UseSourceEncoding;
            instance.Encoding = TextFile.Encoding;
            instance.EncodingSpecific = TextFile.EncodingSpecific;
            instance.LineSeperator = TextFile.LineSeperator;
            instance.CellSeperator = TextFile.CellSeperator;
            instance.AppendExtraLine = TextFile.AppendExtraLine;
            return instance;
        }
    }
}
