/*
 * Orders data columns for sorted lists: nulls sort first, then columns sort by ordinal, and the
 * name is compared under the current culture only when two ordinals tie.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using System.Collections.Generic;

namespace DataTools.WPFGUI.Model
{
    public class ColumnComparer : IComparer<IDataColumn>
    {
        public int Compare(IDataColumn? x, IDataColumn? y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            // The sign of the difference decides the order, e.g. ordinals 2 and 5 give -3, so x
            // sorts first.
            int iResult = x.Ordinal - y.Ordinal;
            if (iResult == 0)
                iResult = string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);

            return iResult;
        }
    }
}
