// Replacement for the framework's delimited-text cell parser (WelmeLio.Core.TextTable.TableReader); called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;

namespace WelmeLio.Core.TextTable.TableReader.TabularParser.Helper
{
    /// <summary>
    /// Makes the cell parser for a set of delimiters.
    /// </summary>
    public static class CellParserFactory
    {
        /// <summary>
        /// A parser of cells split by the separator, maybe between the enclosure characters (a
        /// doubled close character or the escape character keeps one in the text, line breaks
        /// stay in an enclosed cell); a cell longer than maxCellSize characters is an error.
        /// </summary>
        public static ICellParser FromTokenSet(DelimeterSet tokens, int maxCellSize)
        {
            return new CellParserDelimited(tokens, maxCellSize);
        }

        private class CellParserDelimited : ICellParser
        {
            private readonly DelimeterSet _tokens;
            private readonly int _maxCellSize;

            internal CellParserDelimited(DelimeterSet tokens, int maxCellSize)
            {
                _tokens = tokens;
                _maxCellSize = maxCellSize > 0 ? maxCellSize : int.MaxValue;
            }

            public List<string> ReadRecord(TextReader reader)
            {
                if (reader.Peek() < 0)
                    return null;

                List<string> cells = new List<string>();
                StringBuilder cell = new StringBuilder();
                bool enclosed = false;
                bool wasEnclosed = false;
                for (int read = reader.Read(); ; read = reader.Read())
                {
                    if (read < 0)
                        break;
                    char letter = (char)read;
                    if (_tokens.EscapeCharacter != '\0' && letter == _tokens.EscapeCharacter)
                    {
                        read = reader.Read();
                        if (read >= 0)
                            Append(cell, (char)read);
                    }
                    else if (enclosed)
                    {
                        if (letter != _tokens.FieldClose)
                            Append(cell, letter);
                        else if (_tokens.FieldClose == _tokens.FieldOpen && reader.Peek() == _tokens.FieldClose)
                            Append(cell, (char)reader.Read());
                        else
                            enclosed = false;
                    }
                    else if (letter == _tokens.FieldSeparate)
                    {
                        cells.Add(cell.ToString());
                        cell.Clear();
                        wasEnclosed = false;
                    }
                    else if (letter == '\r' || letter == '\n')
                    {
                        if (letter == '\r' && reader.Peek() == '\n')
                            reader.Read();
                        break;
                    }
                    else if (_tokens.FieldOpen != '\0' && letter == _tokens.FieldOpen && cell.Length == 0 && !wasEnclosed)
                    {
                        enclosed = true;
                        wasEnclosed = true;
                    }
                    else
                    {
                        Append(cell, letter);
                    }
                }
                cells.Add(cell.ToString());
                return cells;
            }

            private void Append(StringBuilder cell, char letter)
            {
                if (cell.Length >= _maxCellSize)
                    throw new InvalidDataException($"A cell is longer than {_maxCellSize} characters");
                cell.Append(letter);
            }
        }
    }
}
