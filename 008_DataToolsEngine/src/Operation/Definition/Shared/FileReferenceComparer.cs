/*
 * Orders file references by full path, comparing with the current culture and ignoring case. A
 * null reference sorts before any non-null one.
 */
using System;
using System.Collections.Generic;

namespace DataTools.Engine.Operation.Definition.Shared;

public class FileReferenceComparer : IComparer<FileReference>
{
    #region Fields

    private ColumnRefComparer _columnRefComparer = new ColumnRefComparer();

    #endregion Fields

    #region IComparer<FileReference> Members

    public int Compare(FileReference x, FileReference y)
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

        // Paths that differ only in letter case, such as A.csv and a.csv, compare as equal.
        return string.Compare(x.FileName, y.FileName, StringComparison.CurrentCultureIgnoreCase);
    }

    #endregion IComparer<FileReference> Members
}
