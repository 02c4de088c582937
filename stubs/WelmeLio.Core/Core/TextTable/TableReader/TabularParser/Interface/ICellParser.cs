// Replacement for the framework's delimited-text cell parser contract (WelmeLio.Core.TextTable.TableReader); called members only.
using System.Collections.Generic;
using System.IO;

namespace WelmeLio.Core.TextTable.TableReader.TabularParser.Interface
{
    /// <summary>
    /// Splits delimited text into records of cells.
    /// </summary>
    public interface ICellParser
    {
        /// <summary>
        /// The next record's cells, or null at the end of the text.
        /// </summary>
        List<string> ReadRecord(TextReader reader);
    }
}
