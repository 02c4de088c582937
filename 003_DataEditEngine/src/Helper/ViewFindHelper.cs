/*
 * Searches a cell iterator backward or forward for the first cell that satisfies a predicate. On
 * success the iterator is left on the matching cell; otherwise it is left wherever the search
 * stopped. Both directions share the same step cap: the bounds width when columns are included,
 * plus the bounds size when cells are included. For example, a width of 3 and a size of 12 with
 * both included allow at most 15 cells to be tested.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;

namespace DataEdit.Engine.Helper;

public static class ViewFindHelper
{
    public static bool FindPrevious(this ICellIterator cellIterator, bool includeCurrent, Func<ICell, bool> funcMatch)
    {
        if (cellIterator == null)
        {
            return false;
        }
        //==
        int findCount = 0;
        int findMax = 0;

        // When the current cell should be skipped, the iterator moves once before any test, and
        // this move does not count toward the cap.
        if (includeCurrent == false)
        {
            cellIterator.MovePrevious();
        }

        if (cellIterator.IncludeColumns == true)
        {
            findMax += cellIterator.Bounds.Width;
        }
        if (cellIterator.IncludeCells == true)
        {
            findMax += cellIterator.Bounds.Size;
        }

        // If neither columns nor cells are included, the cap is 0 and false is returned without
        // testing any cell.
        while (cellIterator.IsValid() == true && findCount < findMax)
        {
            if (funcMatch(cellIterator.Position))
            {
                return true;
            }
            cellIterator.MovePrevious();
            findCount++;
        }
        return false;
    }

    public static bool FindNext(this ICellIterator cellIterator, bool includeCurrent, Func<ICell, bool> funcMatch)
    {
        if (cellIterator == null)
        {
            return false;
        }
        //==
        int findCount = 0;
        int findMax = 0;

        if (includeCurrent == false)
        {
            cellIterator.MoveNext();
        }

        if (cellIterator.IncludeColumns == true)
        {
            findMax += cellIterator.Bounds.Width;
        }
        if (cellIterator.IncludeCells == true)
        {
            findMax += cellIterator.Bounds.Size;
        }

        while (cellIterator.IsValid() == true && findCount < findMax)
        {
            if (funcMatch(cellIterator.Position))
            {
                return true;
            }
            cellIterator.MoveNext();
            findCount++;
        }
        return false;
    }

}
