/*
 * Treats two data columns as equal when their ID values match, ignoring ordinal and name, so a
 * collection can find a column's item by identity; the hash is built from the ID alone.
 */
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Collections.Generic;

namespace DataTools.WPFGUI.Model
{
    public class ColumnEqualityComparer : IEqualityComparer<IDataColumn>
    {
        public bool Equals(IDataColumn? x, IDataColumn? y)
        {
            return Compare(x, y) == 0;
        }

        public int GetHashCode(IDataColumn obj)
        {
            return HashCode.HashObject(17, obj.ID);
        }

        private int Compare(IDataColumn? x, IDataColumn? y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            // Equals only tests this result against zero, so only matching IDs count as equal.
            return (int)(x.ID - y.ID);
        }
    }
}
