/*
 * Base for text sources that read their whole input at once. OpenSchema opens the descriptor's
 * reader, notes the encoding found, stores the skipped leading lines, lets the subclass's Read
 * fill the column names and records, then pads the names to the widest record. FetchRow then hands
 * out the stored records one by one, in order; before OpenSchema it returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>
    /// A text source read whole on OpenSchema (XML, JSON, HTML tables, token separated text):
    /// the reader gives the column names and the records, which FetchRow then hands out.
    /// </summary>
    public abstract class SourceRecordList : SourceBase
    {
        private readonly TextSourceDescriptor _descriptor;
        private readonly TextSourceInstance _instance;
        private List<List<String>> _records;
        private Int32 _next;

        protected SourceRecordList(TextSourceDescriptor descriptor, TextSourceInstance instance)
        {
            _descriptor = descriptor;
            _instance = instance;
        }

        protected TextSourceInstance Instance => _instance;

        public override StageColumns OpenSchema()
        {
            List<String> columns = new List<String>();
            using (ITextReader reader = _descriptor.CreateReader())
            {
                ValueBag["Text-Encoding"] = reader.EncodingDocument;
                List<String> skipped = new List<String>();
                // Skipped lines are read raw before Read sees the reader, so a preamble above the
                // data never reaches the parser; a text shorter than LinesToSkip stops the loop at
                // its end.
                for (Int32 i = 0; i < _instance.LinesToSkip; i++)
                {
                    String line = reader.Reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    skipped.Add(line);
                }
                ValueBag["Lines-Skipped"] = skipped.ToArray();
                _records = Read(reader.Reader, columns);
            }
            ValueBag["Include-Header"] = columns.Count > 0;
            // Null names pad the columns to the widest record, e.g. two names and a four-cell
            // record give a, b, null, null; shorter records themselves are not padded.
            Int32 width = Math.Max(columns.Count, _records.Count == 0 ? 0 : _records.Max(r => r.Count));
            while (columns.Count < width)
            {
                columns.Add(null);
            }
            return MakeSchema(columns);
        }

        public override Boolean FetchRow(SourceData rowData)
        {
            // Returns false before OpenSchema has run and after every record has been handed out.
            if (_records == null || _next >= _records.Count)
            {
                return false;
            }
            rowData.Source = null;
            // The stored list itself is handed on, not a copy.
            rowData.Cells = _records[_next++];
            return true;
        }

        /// <summary>Reads the records; fills columns with their names (left empty: "Column N").</summary>
        protected abstract List<List<String>> Read(TextReader reader, List<String> columns);

        /// <summary>With a header the first record names the columns and is no row.</summary>
        protected List<List<String>> TakeHeader(List<List<String>> records, List<String> columns)
        {
            // With no records nothing is taken, so the columns stay empty and Include-Header is
            // false.
            if (_instance.HasHeader && records.Count > 0)
            {
                columns.AddRange(records[0]);
                records.RemoveAt(0);
            }
            return records;
        }

    }
}
