/*
 * Reads delimited text as records. OpenSchema opens the item, records the encoding, the header
 * flag and the skipped lines in the value bag, and optionally detects the separator from the first
 * data line. It then reads the first record as either the header or the first row. FetchRow hands
 * over that held-back first row before parsing further, and Close disposes the stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.SourceReader;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>
    /// Reads a delimited text item: skips the profile's leading lines, takes the header (or
    /// names the columns "Column N" from the first record), then gives a record per row.
    /// </summary>
    public class SourceCSV : SourceBase
    {
        private static readonly Char[] DetectSeparators = { ',', ';', '\t', '|' };

        private readonly CSVSourceDescriptor _descriptor;
        private ReaderText_Stream _reader;
        private DelimitedTextParser _parser;
        private List<String> _firstRecord;

        public SourceCSV(CSVSourceDescriptor descriptor)
        {
            _descriptor = descriptor;
        }

        public override StageColumns OpenSchema()
        {
            CSVSourceInstance instance = _descriptor.Instance;
            // The reader stays open until Dispose, because FetchRow keeps parsing from it.
            _reader = new ReaderText_Stream(_descriptor.OpenStream(), instance.Encoding, instance.EncodingSpecific);
            ValueBag["Text-Encoding"] = _reader.EncodingDocument;
            ValueBag["Include-Header"] = instance.HasHeader;

            // A profile without delimiters falls back to the default CSV set.
            DelimeterSet tokens = instance.Tokens ?? DelimeterSet.CreateCSV();
            Char separator = tokens.FieldSeparate;
            List<String> skipped = new List<String>();
            // Skipping stops early if the text ends first. The skipped lines are kept for targets.
            for (Int32 i = 0; i < instance.LinesToSkip; i++)
            {
                String line = _reader.Reader.ReadLine();
                if (line == null)
                {
                    break;
                }
                skipped.Add(line);
            }
            ValueBag["Lines-Skipped"] = skipped.ToArray();

            // Detection only changes the field separator, while quotes and escape still come from
            // tokens.
            if (instance.AutoDetectEnabled)
            {
                separator = DetectSeparator(separator);
            }

            _parser = new DelimitedTextParser(_reader.Reader, tokens.FieldOpen, tokens.FieldClose, separator, tokens.EscapeCharacter, instance.MaxCellSize);
            // An empty item yields no record, and so a schema with no columns.
            List<String> first = _parser.ReadRecord() ?? new List<String>();
            if (instance.HasHeader)
            {
                return MakeSchema(first);
            }

            // Without a header the first record is data. It is held back for FetchRow, and its
            // count alone sets the columns "Column 1" to "Column N".
            _firstRecord = first;
            return MakeSchema(first.Select(c => (String)null).ToList());
        }

        public override Boolean FetchRow(SourceData rowData)
        {
            List<String> record;
            if (_firstRecord != null)
            {
                record = _firstRecord;
                _firstRecord = null;
            }
            else
            {
                record = _parser.ReadRecord();
            }

            // A blank line at the end of the text is no record.
            while (record != null && record.Count == 1 && record[0].Length == 0 && _reader.Reader.Peek() < 0)
            {
                record = null;
            }

            // Null means the parser found no further record.
            if (record == null)
            {
                return false;
            }
            rowData.Source = null;
            rowData.Cells = record;
            return true;
        }

        /// <summary>
        /// Setting the reader to null makes a second Dispose do nothing.
        /// </summary>
        protected override void Close()
        {
            _reader?.Dispose();
            _reader = null;
        }

        /// <summary>The separator found most often on the first line (the profile's when none is).</summary>
        private Char DetectSeparator(Char profileSeparator)
        {
            // Only a peek at the buffered text is possible, so the first line is read through a copy.
            String text = _descriptor.PeekFirstLine(_descriptor.Instance.LinesToSkip);
            // An empty line, or an item too short to reach one, keeps the profile's separator.
            if (String.IsNullOrEmpty(text))
            {
                return profileSeparator;
            }
            Char best = profileSeparator;
            Int32 bestCount = 0;
            // Counts are compared in the order comma, semicolon, tab, pipe, and a tie keeps the
            // earlier candidate. Example: "a;b;c,d" has one comma and two semicolons, giving ';'.
            // A line with none of them keeps the profile's separator.
            foreach (Char candidate in DetectSeparators)
            {
                Int32 count = text.Count(c => c == candidate);
                if (count > bestCount)
                {
                    best = candidate;
                    bestCount = count;
                }
            }
            return best;
        }
    }
}
