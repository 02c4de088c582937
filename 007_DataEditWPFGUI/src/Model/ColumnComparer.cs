/*
 * Orders columns by Ordinal, then by Name using current-culture comparison; a null column sorts
 * before any non-null one.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.WPFGUI.Model
{
    public class ColumnComparer : IComparer<Column>
    {
        public int Compare(Column x, Column y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            // Ordinal 2 against 5 gives -3; equal ordinals fall through to the name comparison.
            int res = x.Ordinal - y.Ordinal;
            if (res == 0)
                res = string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
            return res;
        }
    }
}
