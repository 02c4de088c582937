// Replacement for the framework's delimited-text cell formatter (WelmeLio.Core.TextTable.TabularFormat); called members only.
using System.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Shared;

namespace WelmeLio.Core.TextTable.TabularFormat
{
    /// <summary>
    /// Makes a cell's text ready to write between the delimiters: the close character is doubled
    /// (or escaped, when there is an escape character), line breaks become the cell line break,
    /// and the caller learns whether the cell must be enclosed (it holds the separator, an
    /// enclosure character or a line break).
    /// </summary>
    public class CellFormater
    {
        private readonly DelimeterSet _tokens;
        private readonly string _cellBreak;

        public CellFormater(DelimeterSet tokens)
            : this(tokens, LineBreak.Format.CRLF)
        {
        }

        public CellFormater(DelimeterSet tokens, LineBreak.Format cellSeperator)
        {
            _tokens = tokens;
            _cellBreak = LineBreak.FormatToString(cellSeperator);
        }

        public string ProcessString(string content, out bool isSurround)
        {
            isSurround = false;
            if (string.IsNullOrEmpty(content))
                return content;

            char close = _tokens.FieldClose != '\0' ? _tokens.FieldClose : _tokens.FieldOpen;
            StringBuilder result = new StringBuilder(content.Length);
            for (int index = 0; index < content.Length; index++)
            {
                char letter = content[index];
                if (letter == '\r' || letter == '\n')
                {
                    if (letter == '\r' && index + 1 < content.Length && content[index + 1] == '\n')
                        index++;
                    result.Append(_cellBreak);
                    isSurround = true;
                }
                else if (letter != '\0' && (letter == _tokens.FieldSeparate || letter == _tokens.FieldOpen || letter == close))
                {
                    isSurround = true;
                    if (letter == close)
                        result.Append(_tokens.EscapeCharacter != '\0' ? _tokens.EscapeCharacter : close);
                    result.Append(letter);
                }
                else
                {
                    result.Append(letter);
                }
            }
            // Without enclosure characters a cell can not be enclosed.
            if (_tokens.FieldOpen == '\0' && _tokens.FieldClose == '\0')
                isSurround = false;
            return result.ToString();
        }
    }
}
