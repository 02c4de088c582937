/*
 * Writes rows to a container as UTF-8 text, either as an HTML table or as a Markdown pipe table.
 * Open writes the opening table tag (HTML only) and the header row. WriteRow adds one line per
 * row, and Close writes the closing tag and disposes the writer. WriteCells builds every line, so
 * header and data cells get the same escaping and line-break handling.
 */
using System.IO;
using System.Net;
using System.Text;

using DataApp.Shared.Engine.ExchangeEdit.Interface;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    /// <summary>
    /// Writes a table as an HTML table or a Markdown pipe table.
    /// </summary>
    public class TargetMarkup : ITarget
    {
        private readonly bool _html;
        private readonly bool _hasHeader;
        private readonly IContainer _container;
        private readonly string _tableStyle;
        private TextWriter _writer;

        public TargetMarkup(bool html, bool hasHeader, IContainer container)
            : this(html, hasHeader, container, null)
        {
        }

        /// <summary>An HTML table with the style given on its table element (none when empty).</summary>
        public TargetMarkup(bool html, bool hasHeader, IContainer container, string tableStyle)
        {
            _html = html;
            _hasHeader = hasHeader;
            _container = container;
            _tableStyle = tableStyle;
        }

        public void Open(IColumnCollection columns)
        {
            _writer = new StreamWriter(_container.OpenWrite(), new UTF8Encoding(false));
            if (_html)
            {
                // The style is HTML-encoded, so a quote inside it cannot end the attribute.
                _writer.Write(string.IsNullOrEmpty(_tableStyle) ? "<table>\r\n" : "<table style=\"" + WebUtility.HtmlEncode(_tableStyle) + "\">\r\n");
            }
            if (_hasHeader)
            {
                string[] names = new string[columns.Count];
                for (int index = 0; index < columns.Count; index++)
                {
                    names[index] = columns[index].Name;
                }
                WriteCells(names, true);
                // Markdown needs a divider after the header row, one " --- |" per column, e.g. |
                // --- | --- | for two columns. Without a header, no divider is written.
                if (!_html)
                {
                    StringBuilder divider = new StringBuilder("|");
                    for (int index = 0; index < columns.Count; index++)
                    {
                        divider.Append(" --- |");
                    }
                    _writer.Write(divider.ToString());
                    _writer.Write("\r\n");
                }
            }
        }

        public void WriteRow(IColumnCollection columns, Row row)
        {
            string[] values = new string[columns.Count];
            for (int index = 0; index < columns.Count; index++)
            {
                // A null value becomes an empty cell, because in Markdown mode WriteCells calls
                // Replace on every value.
                values[index] = row[columns[index]] ?? string.Empty;
            }
            WriteCells(values, false);
        }

        public void Close(IColumnCollection columns, bool success)
        {
            if (_writer != null)
            {
                if (_html)
                {
                    _writer.Write("</table>\r\n");
                }
                // Disposing the writer flushes it and closes the container stream.
                _writer.Dispose();
                _writer = null;
            }
        }

        private void WriteCells(string[] values, bool head)
        {
            StringBuilder line = new StringBuilder();
            if (_html)
            {
                // Header cells use th and data cells use td.
                string tag = head ? "th" : "td";
                line.Append("<tr>");
                foreach (string value in values)
                {
                    line.Append('<').Append(tag).Append('>');
                    // Encoding runs before <br> is inserted, so the tag itself is not escaped. CR
                    // LF is replaced before LF, so one line break gives one <br> rather than a
                    // lone CR plus <br>.
                    line.Append(WebUtility.HtmlEncode(value).Replace("\r\n", "<br>").Replace("\n", "<br>"));
                    line.Append("</").Append(tag).Append('>');
                }
                line.Append("</tr>");
            }
            else
            {
                line.Append('|');
                foreach (string value in values)
                {
                    line.Append(' ');
                    // A pipe would end the cell and a line break would end the row, so | becomes
                    // \| and line breaks become <br>.
                    line.Append(value.Replace("|", "\\|").Replace("\r\n", "<br>").Replace("\n", "<br>"));
                    line.Append(" |");
                }
            }
            _writer.Write(line.ToString());
            // Every row, in HTML or Markdown, ends with CR LF.
            _writer.Write("\r\n");
        }
    }
}
