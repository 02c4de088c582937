// Replacement for the framework's delimited-text table reader (WelmeLio.Core.TextTable.TableReader); called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;

namespace WelmeLio.Core.TextTable.TableReader.TabularParser
{
    /// <summary>
    /// Reads a table from delimited text: skips the first lines (kept in SkippedLines), reads the
    /// header (or names the columns "Column N" from the first record), then a record per Read.
    /// A blank last line is no record.
    /// </summary>
    public class TextDataReader : IDisposable
    {
        private readonly TextReader _reader;
        private readonly ICellParser _parser;
        private List<string> _firstRecord;
        private List<string> _values;

        public TextDataReader(TextReader reader, ICellParser parser, bool hasHeader, int linesToSkip)
        {
            _reader = reader;
            _parser = parser;

            List<string> skipped = new List<string>();
            for (string line; skipped.Count < linesToSkip && (line = reader.ReadLine()) != null;)
            {
                skipped.Add(line);
            }
            SkippedLines = skipped.ToArray();

            List<string> first = NextRecord() ?? new List<string>();
            if (hasHeader)
            {
                Headers = first.Select(name => new Header(name)).ToList();
            }
            else
            {
                _firstRecord = first.Count > 0 ? first : null;
                Headers = first.Select((cell, index) => new Header($"Column {index + 1}")).ToList();
            }
        }

        public string[] SkippedLines { get; }

        public IList<Header> Headers { get; }

        public bool Read()
        {
            _values = _firstRecord ?? NextRecord();
            _firstRecord = null;
            return _values != null;
        }

        /// <summary>
        /// The cells of the record last read.
        /// </summary>
        public IList<string> GetValues()
        {
            return _values;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        private List<string> NextRecord()
        {
            List<string> record = _parser.ReadRecord(_reader);
            if (record != null && record.Count == 1 && record[0].Length == 0 && _reader.Peek() < 0)
            {
                return null;
            }
            return record;
        }

        public class Header
        {
            internal Header(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }
}
