/*
 * Builds CSV source and target descriptors from delimiter rule settings and a file path. For a
 * source, the path is split into directory and file name, and a directory container is created.
 * The CSV instance takes encoding, auto-detect, skip and cell-size settings from the rule, and
 * header and tokens from either the rule or a profile. For a target, the directory container is
 * set to create the directory, and every token and encoding setting comes from the output rule.
 * Line and cell separators are fixed. Each call creates fresh container and profile Guids.
 */
using WelmeLio.Core.Text.Parsing.Constant;
using WelmeLio.Core.Text.Extensions;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.FormatList;
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.TextTable.Shared;
using System;
using System.IO;

namespace DataTools.Engine.Macro
{
    public static class DelimeterHelper
    {
        /// <summary>
        /// Splits a full path into directory and file name, for example "data/in.csv" into "data"
        /// and "in.csv", then uses the overload below.
        /// </summary>
        public static ISourceDescriptor CreateSourceDescriptor(DelimitersRuleSource delimetersSource, string fileLocation, Func<string, DataProfile> funcResolveProfile = null)
        {
            string strLocation = Path.GetDirectoryName(fileLocation);
            string strName = Path.GetFileName(fileLocation);

            return CreateSourceDescriptor(delimetersSource, strLocation, strName, funcResolveProfile);
        }

        public static ISourceDescriptor CreateSourceDescriptor(DelimitersRuleSource delimetersSource, string strLocation, string strName, Func<string, DataProfile> funcResolveProfile = null)
        {
            // Guid.NewGuid gives each descriptor its own container ID, even when two descriptors
            // point at the same directory.
            DirectorySourceContainer directorySourceContainer = new DirectorySourceContainer()
            {
                ContainerID = Guid.NewGuid(),
                Location = strLocation
            };

            CSVSourceInstance sourceInstance;

            // With a resolver and profiles on, header flag and delimiter tokens come from the profile found by
            // file extension; otherwise from the rule settings. Encoding, auto-detect, skip count
            // and cell size come from the rule either way.
            if (funcResolveProfile != null && delimetersSource.ProfilesEnabled)
            {
                // The extension is passed without its dot and in lowercase, so "Report.TXT" asks
                // the resolver for "txt".
                string extension = Path.GetExtension(strName).TrimStart('.').ToLower();
                DataProfile dataProfile = funcResolveProfile.Invoke(extension);

                // Only header and tokens come from the resolved profile. Every other setting still
                // comes from the rule.
                sourceInstance = new CSVSourceInstance()
                {
                    ProfileID = Guid.NewGuid(),
                    Encoding = delimetersSource.Encoding,
                    EncodingSpecific = delimetersSource.EncodingSpecific,
                    AutoDetectEnabled = delimetersSource.AutoDetectEnabled,
                    AutoDetectUseProfileOpenClose = delimetersSource.AutoDetectUseProfileOpenClose,
                    AutoDetectUseProfileEscape = delimetersSource.AutoDetectUseProfileEscape,
                    LinesToSkip = delimetersSource.LinesToSkip,
                    HasHeader = dataProfile.FirstRowHeader,
                    MaxCellSize = ParserConstants.ToMaxCellSizeChars(delimetersSource.MaxCellSize),
                    Tokens = new DelimeterSet()
                    {
                        FieldOpenString = dataProfile.FieldOpen,
                        FieldCloseString = dataProfile.FieldClose,
                        FieldSeparateString = dataProfile.FieldSeparate,
                        EscapeCharacterString = dataProfile.EscapeCharacter
                    },
                };
            }
            else
            {
                sourceInstance = new CSVSourceInstance()
                {
                    ProfileID = Guid.NewGuid(),
                    Encoding = delimetersSource.Encoding,
                    EncodingSpecific = delimetersSource.EncodingSpecific,
                    AutoDetectEnabled = delimetersSource.AutoDetectEnabled,
                    AutoDetectUseProfileOpenClose = delimetersSource.AutoDetectUseProfileOpenClose,
                    AutoDetectUseProfileEscape = delimetersSource.AutoDetectUseProfileEscape,
                    LinesToSkip = delimetersSource.LinesToSkip,
                    HasHeader = delimetersSource.FirstRowIsHeader,
                    MaxCellSize = ParserConstants.ToMaxCellSizeChars(delimetersSource.MaxCellSize),
                    Tokens = new DelimeterSet()
                    {
                        FieldOpenString = delimetersSource.FieldOpen,
                        FieldCloseString = delimetersSource.FieldClose,
                        FieldSeparateString = delimetersSource.FieldSeparate,
                        EscapeCharacterString = delimetersSource.EscapeCharacter
                    },
                };
            }

            // Both the location and the file name are passed along with the container.
            return new CSVSourceDescriptor(directorySourceContainer, sourceInstance, strLocation, strName);
        }

        /// <summary>
        /// The whole fileLocation is kept for the descriptor, and only its directory part goes into
        /// the container.
        /// </summary>
        public static ITargetDescriptor CreateTargetDescriptor(DelimitersRuleOutput delimetersOutput, string fileLocation)
        {
            // CreateDirectory is set, so the target directory does not need to exist in advance.
            DirectoryTargetContainer directoryTargetContainer = new DirectoryTargetContainer()
            {
                ContainerID = Guid.NewGuid(),
                DirectoryPath = Path.GetDirectoryName(fileLocation),
                CreateDirectory = true
            };

            CSVTargetInstanceDescriptor instance = new CSVTargetInstanceDescriptor()
            {
                ProfileID = Guid.NewGuid(),
                ShaperID = null,
                UseSourceEncoding = delimetersOutput.UseSourceEncoding,
                Encoding = delimetersOutput.Encoding,
                EncodingSpecific = delimetersOutput.EncodingSpecific,
                LineSeperator = LineBreak.Format.CRLF,
                CellSeperator = LineBreak.Format.CRLF,
                KeepSkippedLines = delimetersOutput.KeepSkippedLines,
                AlwaysSurround = delimetersOutput.AlwaysSurroundField == CSVQuoteMode.AlwaysSurroundFields,
                AppendExtraLine = false,
                Tokens = new DelimeterSet()
                {
                    FieldOpenString = delimetersOutput.FieldOpen,
                    FieldCloseString = delimetersOutput.FieldClose,
                    FieldSeparateString = delimetersOutput.FieldSeparate,
                    EscapeCharacterString = delimetersOutput.EscapeCharacter
                },
            };

            return new CSVTargetDescriptor(directoryTargetContainer, instance, fileLocation);
        }
    }
}
