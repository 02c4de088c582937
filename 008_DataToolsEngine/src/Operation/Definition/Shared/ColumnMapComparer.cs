/*
 * Orders column maps by their left column reference and, on a tie, by their right one, using a
 * ColumnRefComparer for each side so maps sort by column index and then by name.
 */
using System.Collections.Generic;

namespace DataTools.Engine.Operation.Definition.Shared;

public class ColumnMapComparer : IComparer<ColumnMap>
{
    #region Fields

    private ColumnRefComparer _columnRefComparer = new ColumnRefComparer();

    #endregion Fields

    #region IComparer<ColumnMap> Members

    public int Compare(ColumnMap x, ColumnMap y)
    {
        // Null maps sort before any non-null map, and two nulls count as equal.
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

        int iResult = _columnRefComparer.Compare(x.ColumnLeft, y.ColumnLeft);

        if (iResult == 0)
        {
            iResult = _columnRefComparer.Compare(x.ColumnRight, y.ColumnRight);
        }

        return iResult;
    }

    #endregion IComparer<ColumnMap> Members
}
