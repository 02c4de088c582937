/*
 * Orders and equates column references by column ordinal first and, when ordinals match, by name
 * using the current culture. A null reference sorts before any non-null one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Extensions;

namespace DataTools.Engine.Operation.Definition.Shared;

public class ColumnRefComparer : IComparer<ColumnRef>, IEqualityComparer<ColumnRef>
{
    #region IComparer<ColumnRef> Members

    public int Compare(ColumnRef x, ColumnRef y)
    {
        if (x == null && y == null)
        {
            return 0;
        }
        else if (x == null)
        {
            return -1;
        }
        else if (y == null)
        {
            return 1;
        }

        // For ordinals 2 and 5 the result is -3, so only the sign of the result carries meaning.
        int iResult = x.Index - y.Index;

        if (iResult == 0)
        {
            iResult = string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
        }

        return iResult;
    }

    #endregion IComparer<ColumnRef> Members

    #region IEqualityComparer<ColumnRef> Members

    public bool Equals(ColumnRef x, ColumnRef y)
    {
        return Compare(x, y) == 0;
    }

    public int GetHashCode(ColumnRef obj)
    {
        // Hashes the same two values that Compare checks, index and name.
        return 17.HashObject(obj.Index).HashObject(obj.Name);
    }

    #endregion IEqualityComparer<ColumnRef> Members
}
