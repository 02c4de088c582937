// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation
{
    /// <summary>
    /// Reads chosen columns of rows and compares them as text by a culture, with or without case
    /// and symbols (punctuation and white space).
    /// </summary>
    public class RowAccessor
    {
        private readonly Column[] _columns;
        private readonly CompareInfo _compare;
        private readonly CompareOptions _options;

        public RowAccessor(IEnumerable<Column> columns, bool matchCase, bool ignoreSymbols, CultureInfo culture)
        {
            _columns = columns.ToArray();
            _compare = (culture ?? CultureInfo.CurrentCulture).CompareInfo;
            _options = CompareOptions.None;
            if (!matchCase) { _options |= CompareOptions.IgnoreCase; }
            if (ignoreSymbols) { _options |= CompareOptions.IgnoreSymbols; }
        }

        /// <summary>True when every chosen cell is empty (or, ignoring symbols, holds only symbols).</summary>
        public bool IsRowEmpty(Row row)
        {
            foreach (Column column in _columns)
            {
                string value = row[column];
                if (string.IsNullOrEmpty(value)) { continue; }
                if ((_options & CompareOptions.IgnoreSymbols) != 0 && _compare.Compare(value, string.Empty, _options) == 0) { continue; }
                return false;
            }
            return true;
        }

        /// <summary>True when the chosen cells of both rows compare equal.</summary>
        public bool RowsEqual(Row first, Row second)
        {
            foreach (Column column in _columns)
            {
                if (_compare.Compare(first[column] ?? string.Empty, second[column] ?? string.Empty, _options) != 0) { return false; }
            }
            return true;
        }

        /// <summary>A hash of the chosen cells that agrees with <see cref="RowsEqual"/>.</summary>
        public int RowHash(Row row)
        {
            int hash = 17;
            foreach (Column column in _columns)
            {
                hash = unchecked(hash * 31 + _compare.GetHashCode(row[column] ?? string.Empty, _options));
            }
            return hash;
        }
    }
}
