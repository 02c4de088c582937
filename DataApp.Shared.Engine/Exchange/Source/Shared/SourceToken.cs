/*
 * Splits the whole text into records, then each record into fields, by the profile's separators;
 * the new-line options use line breaks in place of fixed strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>Reads token separated text (see TokenSourceInstance); empty records are dropped.</summary>
    public class SourceToken : SourceRecordList
    {
        /// <summary>
        /// "\r\n" comes first, so Split takes CRLF as one break and not as CR and LF with an empty
        /// piece between them.
        /// </summary>
        private static readonly String[] LineBreaks = { "\r\n", "\n", "\r" };

        private readonly TokenSourceInstance _instance;

        public SourceToken(TextSourceDescriptor descriptor, TokenSourceInstance instance)
            : base(descriptor, instance)
        {
            _instance = instance;
        }

        protected override List<List<String>> Read(TextReader reader, List<String> columns)
        {
            String text = reader.ReadToEnd();
            // When each field sits on its own line, records must be split at blank lines:
            // "a\nb\n\nc\nd" gives the records a/b and c/d, each split by line into two fields.
            String[] recordSeparators = _instance.RecordSeparateNewLine
                ? (_instance.FieldSeparateNewLine ? new[] { "\r\n\r\n", "\n\n", "\r\r" } : LineBreaks)
                : new[] { _instance.RecordSeparator };
            String[] fieldSeparators = _instance.FieldSeparateNewLine ? LineBreaks : new[] { _instance.FieldSeparator };

            // Trim removes line breaks left at a record's ends, e.g. after three new lines in a
            // row; records left empty are dropped.
            List<List<String>> records = text.Split(recordSeparators, StringSplitOptions.None)
                .Select(r => r.Trim('\r', '\n'))
                .Where(r => r.Length > 0)
                .Select(r => r.Split(fieldSeparators, StringSplitOptions.None).ToList())
                .ToList();
            return TakeHeader(records, columns);
        }
    }
}
