/*
 * Defines a logger rule that writes logs as files. It turns the configured directory and encoding
 * into a FileLoggerDescriptor. CreateLoggerDescriptor expands Job variables in DirectoryPath. It
 * builds the encoding by name from EncodingSpecific only when Encoding is Custom. CanExecute
 * requires a directory.
 */
using System;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using DataStream.Engine.Job.Rules.OutputLogger.Shared;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataStream.Engine.Job.Rules.OutputLogger.Loggers
{
    /// <summary>Writes the log of each output to "&lt;output name&gt;.log" in DirectoryPath.</summary>
    public class RuleLogger_File : RuleLogger_Base
    {
        private String _directoryPath;
        /// <summary>
        /// UTF8 unless changed.
        /// </summary>
        private TextFileEncoding.EncodingSupported _encoding = TextFileEncoding.EncodingSupported.UTF8;
        private String _encodingSpecific;

        public String DirectoryPath
        {
            get => _directoryPath;
            set => SetProperty(ref _directoryPath, value);
        }

        public TextFileEncoding.EncodingSupported Encoding
        {
            get => _encoding;
            set => SetProperty(ref _encoding, value);
        }

        /// <summary>The .NET name of the encoding when Encoding is Custom.</summary>
        public String EncodingSpecific
        {
            get => _encodingSpecific;
            set => SetProperty(ref _encodingSpecific, value);
        }

        public override Boolean CanExecute()
        {
            // Only the directory is checked; the encoding always has a value.
            return !String.IsNullOrWhiteSpace(DirectoryPath);
        }

        public override ILoggerDescriptor CreateLoggerDescriptor(ProcessorContext context)
        {
            // Custom uses the overload that takes EncodingSpecific; every other value uses the
            // overload with false as its second argument.
            return new FileLoggerDescriptor(ID, context.ExpandVariables(DirectoryPath),
                Encoding == TextFileEncoding.EncodingSupported.Custom ? TextFileEncoding.CreateEncoding(Encoding, EncodingSpecific) : TextFileEncoding.CreateEncoding(Encoding, false));
        }
    }
}
