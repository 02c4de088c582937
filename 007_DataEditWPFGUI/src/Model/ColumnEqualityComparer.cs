/*
 * Treats two columns as equal when their ID values match and hashes from ID alone, so identity
 * ignores a column's name and position.
 */
using System.Collections.Generic;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.WPFGUI.Model
{
    public class ColumnEqualityComparer : IEqualityComparer<Column>
    {
        public bool Equals(Column x, Column y)
        {
            return Compare(x, y) == 0;
        }

        public int GetHashCode(Column obj)
        {
            return HashCode.HashObject(17, obj.ID);
        }

        private int Compare(Column x, Column y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            // The subtraction is unsigned, so only a zero result, meaning equal IDs, matters to
            // Equals.
            uint res = x.ID - y.ID;
            return (int)res;
        }
    }
}
