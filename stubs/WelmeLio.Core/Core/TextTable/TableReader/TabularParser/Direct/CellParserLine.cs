// Replacement for the framework's line parser (WelmeLio.Core.TextTable); called members only.
using System;
using System.Collections.Generic;
using System.IO;

namespace WelmeLio.Core.TextTable.TableReader.TabularParser.Direct
{
    /// <summary>Reads text as one cell per line; a line longer than the cell size is cut into cells of that size.</summary>
    public class CellParserLine
    {
        private readonly Int32 _maxCellSize;

        public CellParserLine(Int32 maxCellSize)
        {
            _maxCellSize = Math.Max(1, maxCellSize);
        }

        public IEnumerable<String> ProcessCells(TextReader reader)
        {
            String line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length <= _maxCellSize)
                {
                    yield return line;
                    continue;
                }
                for (Int32 start = 0; start < line.Length; start += _maxCellSize)
                {
                    yield return line.Substring(start, Math.Min(_maxCellSize, line.Length - start));
                }
            }
        }
    }
}
