/*
 * Writes rows as delimited text to a container, GZip-compressed when configured. Open must come
 * first: it builds the writer, fixes the line break and writes the header row. WriteRow then
 * writes each row in column order, and Close finishes the output. WriteLine writes the line break
 * before every line except the first, tracked by _firstLine, so the text ends without a break
 * unless AppendExtraLine adds one. Each value passes through AppendField, which decides on quoting
 * and escapes the quote and escape characters.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Extensions;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    /// <summary>
    /// Writes delimited text, quoting a field when it holds a separator, a quote or a line break
    /// (or always, when AlwaysSurround is set).
    /// </summary>
    public class TargetCSV : ITarget
    {
        private readonly ConfigurationCSV _configuration;
        private readonly IContainer _container;
        private TextWriter _writer;
        private string _lineBreak;
        /// <summary>
        /// True until the first line is written; it puts breaks between lines only, and lets Close
        /// skip the extra break when nothing was written.
        /// </summary>
        private bool _firstLine;

        public TargetCSV(ConfigurationCSV configuration, IContainer container)
        {
            _configuration = configuration;
            _container = container;
        }

        public void Open(IColumnCollection columns)
        {
            Stream stream = _container.OpenWrite();
            if (_configuration.Compressed)
            {
                stream = new GZipStream(stream, CompressionLevel.Optimal);
            }
            _writer = new StreamWriter(stream, _configuration.CreateEncoding());
            // The configured line separator, turned into the characters written between lines.
            _lineBreak = LineBreak.FormatToString(_configuration.LineSeperator);
            _firstLine = true;

            if (_configuration.HasHeader)
            {
                string[] names = new string[columns.Count];
                for (int index = 0; index < columns.Count; index++)
                {
                    names[index] = columns[index].Name;
                }
                WriteLine(names);
            }
        }

        public void WriteRow(IColumnCollection columns, Row row)
        {
            string[] values = new string[columns.Count];
            for (int index = 0; index < columns.Count; index++)
            {
                values[index] = row[columns[index]];
            }
            WriteLine(values);
        }

        public void Close(IColumnCollection columns, bool success)
        {
            if (_writer != null)
            {
                // The extra break is added only when at least one line exists, so an empty export
                // stays empty.
                if (_configuration.AppendExtraLine && !_firstLine)
                {
                    _writer.Write(_lineBreak);
                }
                // Disposing the writer flushes it and closes the compressor and the container
                // stream beneath it.
                _writer.Dispose();
                _writer = null;
            }
        }

        private void WriteLine(string[] values)
        {
            if (!_firstLine)
            {
                _writer.Write(_lineBreak);
            }
            _firstLine = false;

            StringBuilder line = new StringBuilder();
            for (int index = 0; index < values.Length; index++)
            {
                // With a zero separator the fields are written side by side with nothing between
                // them.
                if (index > 0 && _configuration.Delimeters.FieldSeparate != '\0')
                {
                    line.Append(_configuration.Delimeters.FieldSeparate);
                }
                // A null value is written as an empty field.
                AppendField(line, values[index] ?? string.Empty);
            }
            _writer.Write(line.ToString());
        }

        private void AppendField(StringBuilder line, string value)
        {
            char open = _configuration.Delimeters.FieldOpen;
            char close = _configuration.Delimeters.FieldClose == '\0' ? open : _configuration.Delimeters.FieldClose;
            char escape = _configuration.Delimeters.EscapeCharacter;
            // A field is quoted when AlwaysSurround is set, or when it holds the separator, CR, LF
            // or the close character. An open or escape character alone does not cause quoting.
            bool needQuote = _configuration.AlwaysSurround
                || value.IndexOf(_configuration.Delimeters.FieldSeparate) >= 0
                || value.IndexOf('\r') >= 0 || value.IndexOf('\n') >= 0
                || (close != '\0' && value.IndexOf(close) >= 0);

            // With no open character nothing is ever quoted, and the value is written unchanged.
            if (open == '\0' || !needQuote)
            {
                line.Append(value);
                return;
            }
            line.Append(open);
            foreach (char c in value)
            {
                if (c == close)
                {
                    // The quote is doubled, or preceded by the escape character when there is one.
                    line.Append(escape != '\0' ? escape : close);
                }
                else if (escape != '\0' && c == escape)
                {
                    // The escape character is doubled, so SourceCSV reads it back as one literal
                    // character.
                    line.Append(escape);
                }
                // With quote " and no escape, say "hi" becomes "say ""hi"""; with escape \ it
                // becomes "say \"hi\"".
                line.Append(c);
            }
            line.Append(close);
        }
    }
}
