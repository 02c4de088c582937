using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    /// <summary>
    /// Splits delimited text into records of cells. A cell may be enclosed in the open and close
    /// characters, inside which separators and line breaks are data and a doubled close
    /// character is one close character. The escape character (when not '\0') takes the next
    /// character as data. A record ends at CR, LF or CRLF outside an enclosed cell.
    /// </summary>
    public class DelimitedTextParser
    {
        private readonly TextReader _reader;
        private readonly Char _fieldOpen;
        private readonly Char _fieldClose;
        private readonly Char _fieldSeparate;
        private readonly Char _escape;
        private readonly Int32 _maxCellSize;
        private Int32 _lineNumber = 1;

        public DelimitedTextParser(TextReader reader, Char fieldOpen, Char fieldClose, Char fieldSeparate, Char escape, Int32 maxCellSize)
        {
            _reader = reader;
            _fieldOpen = fieldOpen;
            _fieldClose = fieldClose;
            _fieldSeparate = fieldSeparate;
            _escape = escape;
            _maxCellSize = maxCellSize > 0 ? maxCellSize : Int32.MaxValue;
        }

        /// <summary>The line the next record starts on (1 based).</summary>
        public Int32 LineNumber => _lineNumber;

        /// <summary>Reads one whole line as it stands, or null at the end.</summary>
        public String ReadLine()
        {
            String line = _reader.ReadLine();
            if (line != null)
            {
                _lineNumber++;
            }
            return line;
        }

        /// <summary>The next record's cells, or null at the end of the text.</summary>
        public List<String> ReadRecord()
        {
            Int32 next = _reader.Peek();
            if (next < 0)
            {
                return null;
            }

            List<String> cells = new List<String>();
            StringBuilder cell = new StringBuilder();
            Boolean enclosed = false;
            Boolean wasEnclosed = false;

            while (true)
            {
                Int32 read = _reader.Read();
                if (read < 0)
                {
                    cells.Add(cell.ToString());
                    return cells;
                }
                Char c = (Char)read;

                if (_escape != '\0' && c == _escape)
                {
                    Int32 escaped = _reader.Read();
                    if (escaped >= 0)
                    {
                        Append(cell, (Char)escaped);
                    }
                    continue;
                }

                if (enclosed)
                {
                    if (c == _fieldClose)
                    {
                        if (_fieldClose == _fieldOpen && _reader.Peek() == _fieldClose)
                        {
                            _reader.Read();
                            Append(cell, c);
                        }
                        else
                        {
                            enclosed = false;
                        }
                    }
                    else
                    {
                        if (c == '\n')
                        {
                            _lineNumber++;
                        }
                        Append(cell, c);
                    }
                    continue;
                }

                if (c == _fieldSeparate)
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                    wasEnclosed = false;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && _reader.Peek() == '\n')
                    {
                        _reader.Read();
                    }
                    _lineNumber++;
                    cells.Add(cell.ToString());
                    return cells;
                }
                else if (_fieldOpen != '\0' && c == _fieldOpen && cell.Length == 0 && !wasEnclosed)
                {
                    enclosed = true;
                    wasEnclosed = true;
                }
                else
                {
                    Append(cell, c);
                }
            }
        }

        private void Append(StringBuilder cell, Char c)
        {
            if (cell.Length >= _maxCellSize)
            {
                throw new InvalidDataException(String.Format("A cell on line {0} is longer than {1} characters", _lineNumber, _maxCellSize));
            }
            cell.Append(c);
        }
    }
}
