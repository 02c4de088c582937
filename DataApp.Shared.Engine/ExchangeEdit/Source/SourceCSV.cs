/*
 * Turns a delimited text stream into a schema and then rows of strings. OpenSchema must run first:
 * it opens the container, wraps it in a GZip decompressor when the configuration asks, builds the
 * reader and reads the first record. That record becomes the column names or, without a header,
 * data held back in _pending. FetchRowText hands out that held-back record first, then parses one
 * record per call with ReadRecord, and returns null at the end of the input. Every column is added
 * as TextType.None, so values stay text.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.Engine.ExchangeEdit.Source
{
    /// <summary>
    /// Reads delimited text: quoted fields may hold separators and line breaks, a doubled closing
    /// quote (or the escape character) stands for the quote itself.
    /// </summary>
    public class SourceCSV : ISource
    {
        private readonly ConfigurationCSV _configuration;
        private readonly IContainer _container;
        private Stream _stream;
        private TextReader _reader;
        private List<string> _pending;
        private readonly StringBuilder _field = new StringBuilder();

        public SourceCSV(ConfigurationCSV configuration, IContainer container)
        {
            _configuration = configuration;
            _container = container;
        }

        public long Size { get; private set; }

        /// <summary>
        /// Gives the raw container stream's offset, which counts compressed bytes when compressed
        /// and can run ahead of the rows returned because StreamReader reads in blocks; 0 before
        /// OpenSchema or on an unseekable stream.
        /// </summary>
        public long Position => (_stream != null && _stream.CanSeek) ? _stream.Position : 0;

        /// <summary>
        /// Opens the container and reads the column names from the first line, or names the
        /// columns by number when the file has no header.
        /// </summary>
        public ColumnCollection OpenSchema()
        {
            _stream = _container.OpenRead();
            Size = _stream.CanSeek ? _stream.Length : 0;
            Stream textStream = _stream;
            if (_configuration.Compressed)
            {
                textStream = new GZipStream(_stream, CompressionMode.Decompress);
                // The compressed length says nothing about the length of the decompressed text, so
                // Size is set to 0.
                Size = 0;
            }
            // The true argument lets a byte order mark in the data override the configured
            // encoding.
            _reader = new StreamReader(textStream, _configuration.CreateEncoding(), true);

            ColumnCollection columns = new ColumnCollection();
            List<string> first = ReadRecord();
            // Empty input yields no columns and holds no row back.
            if (first == null)
            {
                return columns;
            }
            if (_configuration.HasHeader)
            {
                foreach (string name in first)
                {
                    columns.Add(name, TextType.None);
                }
            }
            else
            {
                for (int index = 0; index < first.Count; index++)
                {
                    columns.Add("Column" + (index + 1), TextType.None);
                }
                // Without a header the first record is data, so FetchRowText returns it before
                // reading further.
                _pending = first;
            }
            return columns;
        }

        public List<string> FetchRowText()
        {
            if (_pending != null)
            {
                List<string> pending = _pending;
                _pending = null;
                return pending;
            }
            // Returns null when OpenSchema has not run, or after Dispose.
            return _reader == null ? null : ReadRecord();
        }

        private List<string> ReadRecord()
        {
            char open = _configuration.Delimeters.FieldOpen;
            // A zero close character means a quoted field ends with the same character that opened
            // it.
            char close = _configuration.Delimeters.FieldClose == '\0' ? open : _configuration.Delimeters.FieldClose;
            char separate = _configuration.Delimeters.FieldSeparate;
            char escape = _configuration.Delimeters.EscapeCharacter;

            // A result of -1 means end of input, so there is no record; a blank line instead
            // yields one empty field.
            int read = _reader.Read();
            if (read == -1)
            {
                return null;
            }

            List<string> fields = new List<string>();
            bool quoted = false;
            _field.Length = 0;
            while (read != -1)
            {
                char c = (char)read;
                if (quoted)
                {
                    // Inside quotes the escape character makes the next character literal: with
                    // escape \ the quoted text a\"b gives a"b. An escape at end of input adds
                    // nothing. When escape equals close, this branch is skipped and doubling
                    // applies instead.
                    if (escape != '\0' && c == escape && escape != close)
                    {
                        read = _reader.Read();
                        if (read != -1)
                        {
                            _field.Append((char)read);
                        }
                    }
                    else if (c == close)
                    {
                        // A doubled close character is one literal quote, so """" gives ". A
                        // single close ends the quoted part, but later characters before the
                        // separator are still appended: "ab"c gives abc.
                        if (_reader.Peek() == close)
                        {
                            _reader.Read();
                            _field.Append(close);
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        _field.Append(c);
                    }
                }
                else if (c == separate)
                {
                    fields.Add(_field.ToString());
                    _field.Length = 0;
                }
                else if (c == '\r' || c == '\n')
                {
                    // CR LF counts as one line break, so it does not start an empty record.
                    if (c == '\r' && _reader.Peek() == '\n')
                    {
                        _reader.Read();
                    }
                    break;
                }
                else if (open != '\0' && c == open && _field.Length == 0)
                {
                    // Quoting starts only when the open character is the first character of a
                    // field; an open character further in is kept as text.
                    quoted = true;
                }
                else
                {
                    _field.Append(c);
                }
                read = _reader.Read();
            }
            // The last field is always added, so a, gives two fields (the second empty), and a
            // line with no separator gives one.
            fields.Add(_field.ToString());
            return fields;
        }

        public void Dispose()
        {
            // Disposing the reader also closes the streams it wraps. Nulling both fields makes
            // FetchRowText return null once any held-back record has been handed out.
            _reader?.Dispose();
            _stream?.Dispose();
            _reader = null;
            _stream = null;
        }
    }
}
